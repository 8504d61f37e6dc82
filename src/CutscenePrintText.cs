/*
 * Global cutscene action that starts typing the localized text for _key at textSpeed characters
 * per second and clears the text when it ends.
 */
using CinemaDirector;
using UnityEngine;

[CutsceneItem("Text", "Print", CutsceneItemGenre.GlobalItem)]
public class CutscenePrintText : CinemaGlobalAction {

    [SerializeField]
    private string _key;
    [SerializeField]
    private float textSpeed = 20;

    public override void End()
    {
        CutsceneUI.Instance.ResetText();
    }

    public override void Trigger()
    {
        CutsceneUI.Instance.PrintText(XLocalization.Get(_key), textSpeed);
    }
}
