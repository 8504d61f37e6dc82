/*
 * Cutscene event that sends the actor's NavMeshAgent toward target's position as it is when
 * triggered; the actor then walks there over later frames on its own. Actors without a
 * CutsceneCharacterController are ignored.
 */
using CinemaDirector;
using UnityEngine;

[CutsceneItem("Character", "SetDestination", CutsceneItemGenre.ActorItem)]
public class CutsceneCharacterControllerMoveToPoint : CinemaActorEvent {

    private CutsceneCharacterController character;
    public Transform target;

    [SerializeField]
    private RevertMode editorRevertMode;

    [SerializeField]
    private RevertMode runtimeRevertMode;

    public RevertMode EditorRevertMode { get { return editorRevertMode; } set { editorRevertMode = value; } }
    public RevertMode RuntimeRevertMode { get { return runtimeRevertMode; } set { runtimeRevertMode = value; } }

    public override void Trigger(GameObject actor) {
        character = actor.GetComponent<CutsceneCharacterController>();
        if (character)
        {
            character.SetDestination(target.position);
        }
    }

    /// <summary>
    /// Reversing does not send the actor back to where it started.
    /// </summary>
    public override void Reverse(GameObject actor)
    {
        
    }
}
