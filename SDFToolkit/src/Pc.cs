/*
 * World object that opens a dialog when used. Interactive sets the Using flag, hides the icon,
 * plays a start sound and hands this object to the dialog page. GetDialogContent supplies the icon
 * and dialog, and OnDialogFinish plays an end sound and passes the interactive delay to
 * UsingFinishCallback.
 */
using UnityEngine;

/// <summary>
/// PC Dialogger
/// </summary>
public class Pc : WorldTrigger, IDialogger {
    public Sprite pcIcon;
    public DialogSO dialog;

    public IDialogger.DialogType type => IDialogger.DialogType.Pc;

    public (Sprite, DialogSO) GetDialogContent() {
        return (icon: pcIcon, sentenceGroup: dialog);
    }

    public void OnDialogFinish(bool readAllSentence = true) {
        GameAudio.Instance.Play("pcEnd");
        UsingFinishCallback(Values.interactiveDelayTime);
    }

    public override void Interactive(Player player) {
        // The Using flag blocks a second dialog while one is open.
        if (flag.Has(Flag.Using)) {
            return;
        }

        flag.TurnOn(Flag.Using);
        interactiveIcon.Hide();

        GameAudio.Instance.Play("pcStart");
        GameUI.Instance.dialogPage.StartDialog(this);
    }
}
