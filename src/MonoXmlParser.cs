/*
 * Loads a text asset from Resources and deserializes its text with XmlSerializer into a List<T>.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// Reads the rows of an XML table under Resources.
/// </summary>
public static class MonoXmlParser
{
    public static List<T> Read<T>(string path, bool a, bool b)
    {
        TextAsset asset = Resources.Load(path) as TextAsset;
        // A missing path, or an asset that is not text, yields an empty list.
        if (asset == null)
            return new List<T>();

        XmlSerializer serializer = new XmlSerializer(typeof(List<T>));
        using (StringReader reader = new StringReader(asset.text))
        {
            return (List<T>)serializer.Deserialize(reader);
        }
    }
}
