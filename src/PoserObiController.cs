using UnityEngine;
using Obi;

public class PoserObiController : MonoBehaviour {

	public SkinnedMeshRenderer myMesh;
	public ObiCollider myObiCollider;

	public void RefreshCollider () {
		
		MeshCollider tempCollider = GetComponent<MeshCollider>();
		Mesh newMesh = new Mesh();
		if ( myMesh == null )
		{
			myMesh = GetComponent<SkinnedMeshRenderer>();
		}
		
		// Snapshots the current skinned pose. Clearing sharedMesh first makes the collider take
		// the new mesh even when reassigned.
		myMesh.BakeMesh(newMesh);
		tempCollider.sharedMesh = null;
		tempCollider.sharedMesh = newMesh;

		// Obi is pointed at the collider only after it holds the new mesh.
		myObiCollider.SourceCollider = tempCollider;
	}
}
