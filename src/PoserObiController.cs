/*
 * Bakes the skinned mesh's current pose into a new Mesh, puts it on this object's MeshCollider and
 * points the Obi collider at that MeshCollider, so repeated calls keep only one baked mesh alive.
 */
using UnityEngine;
using Obi;

public class PoserObiController : MonoBehaviour {

	public SkinnedMeshRenderer myMesh;
	public ObiCollider myObiCollider;

	// The mesh the last refresh baked; the next refresh destroys it.
	Mesh bakedMesh;

	public void RefreshCollider () {
		
		MeshCollider tempCollider = GetComponent<MeshCollider>();
		Mesh newMesh = new Mesh();
		if ( myMesh == null )
		{
			myMesh = GetComponent<SkinnedMeshRenderer>();
		}
		
		myMesh.BakeMesh(newMesh);
		tempCollider.sharedMesh = null;
		tempCollider.sharedMesh = newMesh;
		if ( bakedMesh != null )
		{
			Destroy(bakedMesh);
		}
		bakedMesh = newMesh;

		myObiCollider.SourceCollider = tempCollider;
	}
}
