/*
 * While bEnabled is set, steps through baseMaterials every _druation seconds. Each step copies the
 * chosen entry's shader properties onto the renderer's second material and the matching wing
 * colour onto its first.
 */
using UnityEngine;

public class Promotion_DragonChangeMaterial : MonoBehaviour 
{
	public bool bEnabled = false;

	public Renderer myRenderer;
	public Material[] baseMaterials;
	public Material[] baseMaterials_Wing;

	public float _curDT = 0.0f;
	private int curType = 0;
	public float _druation = 4.0f;

	void Start () 
	{
	}
	
	void Update () 
	{
		if (!bEnabled) return;

		_curDT += Time.deltaTime;
		if (_curDT >= _druation)
		{
			_curDT = 0.0f;
			curType ++;
			// Wraps after the last entry. baseMaterials_Wing needs at least as many entries,
			// because it is read with the same index.
			if (baseMaterials.Length <= curType)
			{
				curType = 0;
			}

			// The first switch comes one full period after enabling and goes to index 1 when there
			// are at least two materials.
			SetChangeMaterial(curType);
		}
	}

	/// <summary>
	/// Reading materials gives this renderer its own copies, so the material assets stay unchanged.
	/// </summary>
	public void SetChangeMaterial(int _type)
	{
		myRenderer.materials[1].SetColor("_Color", baseMaterials[_type].GetColor("_Color"));
		myRenderer.materials[1].SetFloat("_DiffuseAmbOcclusion", baseMaterials[_type].GetFloat("_DiffuseAmbOcclusion"));
		myRenderer.materials[1].SetFloat("_DiffuseAmbLight", baseMaterials[_type].GetFloat("_DiffuseAmbLight"));
		myRenderer.materials[1].SetTexture("_MainTex", baseMaterials[_type].GetTexture("_MainTex"));
		myRenderer.materials[1].SetFloat("_MainTexGray", baseMaterials[_type].GetFloat("_MainTexGray"));
		myRenderer.materials[1].SetColor("_LightWrap", baseMaterials[_type].GetColor("_LightWrap"));
		myRenderer.materials[1].SetColor("_RimColor", baseMaterials[_type].GetColor("_RimColor"));
		myRenderer.materials[1].SetColor("_SpecColor", baseMaterials[_type].GetColor("_SpecColor"));
		myRenderer.materials[1].SetFloat("_Shininess", baseMaterials[_type].GetFloat("_Shininess"));

		myRenderer.materials[0].SetColor("_Color", baseMaterials_Wing[_type].GetColor("_Color"));
	}
	
}
