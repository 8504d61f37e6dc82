/*
 * Shows this object's mesh renderer only while the Player-tagged object lies within 100 units,
 * checked each physics step.
 */
using UnityEngine;

public class StreetLightPlaneController : MonoBehaviour
{
    private MeshRenderer _currentMeshRenderer;

    void Start()
    {
        _currentMeshRenderer = GetComponent<MeshRenderer>();

        Debug.Log(QualitySettings.GetQualityLevel());
    }

	void FixedUpdate ()
    {
        // Looked up every step; with no player found the renderer keeps its last state.
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        if (!player)
        {
            return;
        }

        _currentMeshRenderer.enabled = (transform.position - player.transform.position).sqrMagnitude <= 10000;
	}
}
