/*
 * Bakes the skinned mesh's current pose into the object's MeshCollider so the collider matches the
 * posed shape, and keeps the renderer hidden from Start until ShowHighlightMesh enables it.
 */
using UnityEngine;

public class PoserHighlightController : MonoBehaviour
{
	public GameObject myParent;

	public SkinnedMeshRenderer myMesh;

	public int myPartsIndex;

	// The mesh the last refresh baked; the next refresh destroys it.
	private Mesh bakedMesh;

	private void Awake()
	{
		if (myMesh == null)
		{
			myMesh = GetComponent<SkinnedMeshRenderer>();
		}
	}

	private void Start()
	{
		if (myMesh != null)
		{
			myMesh.enabled = false;
		}
	}

	public void RefreshColliderMesh()
	{
		MeshCollider meshCollider = GetComponent<MeshCollider>();
		Mesh mesh = new Mesh();
		if (myMesh == null)
		{
			myMesh = GetComponent<SkinnedMeshRenderer>();
		}
		myMesh.BakeMesh(mesh);
		meshCollider.sharedMesh = null;
		meshCollider.sharedMesh = mesh;
		// The previous bake is destroyed only after the collider already holds the new mesh, so
		// meshes don't pile up across refreshes.
		if (bakedMesh != null)
		{
			Object.Destroy(bakedMesh);
		}
		bakedMesh = mesh;
	}

	public void ShowHighlightMesh(bool _bToggle)
	{
		if (myMesh != null)
		{
			myMesh.enabled = _bToggle;
		}
	}
}
