/*
 * Starts a cutscene the first time a Player-tagged collider enters; the flag is set even if
 * another cutscene was already playing.
 */
using UnityEngine;

public class CutsceneStartOnTrigger : MonoBehaviour {

    public int cutsceneIndex;
    private bool triggered = false;

    void OnTriggerEnter(Collider col)
    {
        if(col.gameObject.CompareTag("Player") && !triggered)
        {
            CutsceneController.Instance.PlayCutscene(cutsceneIndex);
            triggered = true;
        }
    }
}
