/*
 * World object that starts a recorded dialog. Interactive raises onDialogStart with itself as the
 * dialog source and holds the Using flag. OnDialogFinish clears the flag one second later and
 * shows the prompt again if PlayerStay is set. It supplies no icon sprite.
 */
using DG.Tweening;
using UnityEngine;

public class Recording : WorldTrigger, IDialogger
{
    public DialogSO dialogSO;
    public DialogSO DialogSO => dialogSO;
    public IDialogger.DialogType type => IDialogger.DialogType.Recording;
    
    public override void Interactive(Player playerInteractive)
    {
        if (flag.Has(Flag.Using)) return;
        Events.onDialogStart?.Invoke(this);
        interactiveIcon.Hide();
        flag.TurnOn(Flag.Using);
    }

    public void OnDialogFinish(bool readAllSentence = true)
    {
        print("recording on dialog finish");
        DOVirtual.DelayedCall(1f, () =>
        {
            flag.TurnOff(Flag.Using);
            if (flag.Has(Flag.PlayerStay)) interactiveIcon.Show();
        });
    }

    public (Sprite, DialogSO) GetDialogContent()
    {
        return (null,dialogSO);
    }
}
