/*
 * Radio-type dialog that starts when the player enters its trigger. Finishing it advances the
 * stage and disables triggerColl, and a loaded stage of 1 disables it too.
 */
using DG.Tweening;
using UnityEngine;

public class Npc2Radio : Npc
{
    [SerializeField]
    private BoxCollider2D triggerColl;
    public override IDialogger.DialogType type => IDialogger.DialogType.Radio;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (!collision.CompareTag("Player"))
        {
            return;
        }

        GameUI.Instance.dialogPage.StartDialog(this);
    }


    public override void OnDialogFinish(bool readAllSentence = true)
    {
        MoveNext(this);
        triggerColl.enabled = false;
    }

    public override void SetProcessIndex(int index)
    {
        if (index == 1)
        {
            triggerColl.enabled = false;
        }
    }
}
