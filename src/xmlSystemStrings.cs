using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// One row of the string table, with one string per language, fifteen in all.
/// </summary>
public class xmlSystemStrings
{
	/// <summary>
	/// Identifies the row; the properties are public with get and set so XmlSerializer can read and
	/// write them.
	/// </summary>
	public int index {get; set;}
    public string str_kr { get; set; }
    public string str_en { get; set; }
    public string str_jp { get; set; }
    public string str_cn_kan { get; set; }
    public string str_cn_simp { get; set; }
    public string str_ru { get; set; }
    public string str_id { get; set; }
    public string str_es { get; set; }
    public string str_pt { get; set; }
    public string str_de { get; set; }
    public string str_vi { get; set; }
    public string str_fr { get; set; }
    public string str_ar { get; set; }
    public string str_Finnish { get; set; }
    public string str_Hu { get; set; }
}
