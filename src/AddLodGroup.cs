/*
 * Adds a one-level LODGroup over this object's own mesh renderers, culled below 15% of screen
 * height.
 */
using UnityEngine;

public class AddLodGroup : MonoBehaviour {

	public void CreateLodGroup ()
	{
		LODGroup lodGroup = this.gameObject.AddComponent<LODGroup>();
		LOD lod = new LOD();
		lod.renderers = this.gameObject.GetComponents<MeshRenderer>();
		lod.screenRelativeTransitionHeight = 0.15f;

		lodGroup.SetLODs(new LOD[] { lod });
	}
}
