using UnityEngine;

public class AddLodGroup : MonoBehaviour {

	public void CreateLodGroup ()
	{
		// Adds a single-level LOD group, so below the threshold the renderers are culled rather
		// than swapped for a lower mesh.
		LODGroup groups = this.gameObject.AddComponent<LODGroup>();
		LOD build = new LOD();
		build.renderers = this.gameObject.GetComponents<MeshRenderer>();
		// The object is culled once its height drops under 15% of the screen height.
		build.screenRelativeTransitionHeight = 0.15f;

		groups.SetLODs(new LOD[] { build });
	}
}
