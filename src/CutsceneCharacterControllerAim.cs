/*
 * Cutscene event that turns the actor's CutsceneCharacterController toward aimTarget's position at
 * trigger time; actors without that component are skipped. Reverse leaves the facing as it is, and
 * the two revert modes are only stored and exposed.
 */
using CinemaDirector;
using UnityEngine;

[CutsceneItem("Character", "Aim", CutsceneItemGenre.ActorItem)]
public class CutsceneCharacterControllerAim : CinemaActorEvent
{
    public Transform aimTarget;

    [SerializeField]
    private RevertMode editorRevertMode;

    [SerializeField]
    private RevertMode runtimeRevertMode;

    public RevertMode EditorRevertMode { get { return editorRevertMode; } set { editorRevertMode = value; } }
    public RevertMode RuntimeRevertMode { get { return runtimeRevertMode; } set { runtimeRevertMode = value; } }

    public override void Trigger(GameObject actor)
    {
        var character = actor.GetComponent<CutsceneCharacterController>();
        if(character != null)
            character.Aim(aimTarget.position);
    }

    public override void Reverse(GameObject actor)
    {
    }
}
