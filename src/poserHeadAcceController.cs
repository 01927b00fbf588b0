using UnityEngine;

/// <summary>
/// Head accessory: takes the colour of the chosen prop material on one of its renderer's materials.
/// </summary>
public class poserHeadAcceController : MonoBehaviour
{
	public Renderer myRenderer;
	public int mainMaterialArry = 0;

	// Use this for initialization
	void Start ()
	{
		
	}

	// Update is called once per frame
	void Update ()
	{
		
	}

	/// <summary>
	/// Copies only the colour, onto the material at index mainMaterialArry, which must be in range.
	/// Reading Renderer.materials makes per-renderer instances.
	/// </summary>
	public void SetMaterial(int _index)
	{
		myRenderer.materials[mainMaterialArry].color = poserMainManager.instance.GetPropMaterial(_index).color;
	}
}
