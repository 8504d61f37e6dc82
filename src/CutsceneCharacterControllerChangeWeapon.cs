/*
 * Cutscene event that, when triggered, replaces the actor's weapon with a new instance of the
 * chosen weapon ID; actors without a CutsceneCharacterController are ignored.
 */
using CinemaDirector;
using UnityEngine;

[CutsceneItem("Character", "ChangeWeapon", CutsceneItemGenre.ActorItem)]
public class CutsceneCharacterControllerChangeWeapon : CinemaActorEvent {

    private CutsceneCharacterController character;
    public Weapon.WeaponID weapon;

    public override void Trigger(GameObject Actor)
    {
        character = Actor.GetComponent<CutsceneCharacterController>();
        if (character)
        {
            character.SetCurrentWeapon(weapon);
        }
    }

}
