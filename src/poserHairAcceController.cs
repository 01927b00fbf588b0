using UnityEngine;

/// <summary>
/// Class for accessory that contains the material and texture.
/// 
/// Attach this script to the GameObject that contains the MeshRenderer of the accessory's hair portion. 
/// 
/// myRenderer is the MeshRenderer component of the gameObject
/// myTexture is the main texture of the accessory
/// myNormalMap is the normal map of the accessory
/// 
/// </summary>

public class poserHairAcceController : MonoBehaviour
{
	public MeshRenderer myRenderer;
	public Texture myTexture;
	public Texture myNormalMap;

	Material myMaterial;
	
	int curMaterialIndex = 0;


	// Use this for initialization
	void Start ()
	{
		
	}

	/// <summary>
	/// Destroys the previous material copy before making a new one. The instance is owned here, and
	/// replacing it without this would leak one material per call.
	/// </summary>
	public void SetMaterial(int _index)
	{
		curMaterialIndex = _index;

		if (myMaterial != null)
		{
			GameObject.DestroyImmediate(myMaterial);
		}

		myMaterial = new Material(poserMainManager.instance.GetPropMaterial(_index));

		// The accessory's own textures are put on the copied material, so every colour choice
		// keeps them.
		if (myTexture != null)
			myMaterial.SetTexture ("_MainTex", myTexture);
		
		
		if (myNormalMap != null)
			myMaterial.SetTexture ("_BumpMap", myNormalMap);

		myRenderer.material = myMaterial;
	}
}
