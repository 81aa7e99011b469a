/*
 * Radio-type NPC whose dialog starts when the player enters its collider. The collider is disabled
 * immediately so the dialog starts only once, and any loaded stage other than 0 keeps it disabled.
 */
using DG.Tweening;
using UnityEngine;

public class NpcRadio : Npc
{
    public override IDialogger.DialogType type => IDialogger.DialogType.Radio;

    public override void SetProcessIndex(int index)
    {
        if(index != 0)
        {
            coll.enabled = false;
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (!other.CompareTag("Player"))
        {
            return;
        }

        coll.enabled = false;
        GameUI.Instance.dialogPage.StartDialog(this);
    }

    public override void OnDialogFinish(bool readAllSentence = true)
    {
        MoveNext(this);
        coll.enabled = false;
    }
}
