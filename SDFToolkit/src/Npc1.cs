/*
 * First scripted NPC. While its stage is not 1, the player entering its trigger is auto-walked to
 * a fixed point, the NPC plays a look animation, and the dialog starts 2.7 seconds later.
 * Finishing the dialog plays audio and the brain animation, locks the player into the interactive
 * animation, and advances the stage to 1. GetBrainFinished releases the player, hands over two
 * items and unlocks the camera. A loaded stage of 1 shows the dead animation.
 */
using DG.Tweening;
using UnityEngine;

public class Npc1 : Npc, IDialogger, IEventTrigger
{
    [SerializeField]
    private ValuableSO b1;
    [SerializeField]
    private ValuableSO b2;
    [SerializeField]
    private AudioSource source;

    private void OnTriggerEnter2D(Collider2D other)
    {
        // Stage 1 means this scene has already played, so arriving again does nothing; the lookup
        // uses the fixed key NpcType.Npc1.
        if (ProcessIndexDictionary[NpcType.Npc1] == 1)
        {
            return;
        }

        if (!other.CompareTag("Player"))
        {
            return;
        }
        var player = other.GetComponent<Player>();

        var info = new Player.AutoMoveInfo
        {
            faceDirAfterArrive = 1,
            position = new Vector2(459.8635f, 0)
        };
        player.SetAutoMove(info, this);
    }

    public void OnPlayerArrive(Player player)
    {
        animator.SetTrigger(NAKeys.NPC1_LOOK);
        DOVirtual.DelayedCall(2.7f, () =>
        {
            Events.onDialogStart?.Invoke(this);
        });

    }

    public void GetBrainFinished()
    {
        var player = Engine.player;
        player.QuitInteractiveAnim();
        player.Pickup(b1, false);
        player.Pickup(b2);

        Engine.gameCamera.Unlock();
    }

    public override void OnDialogFinish(bool readAllSentence = true)
    {
        source.Play();
        animator.SetTrigger(NAKeys.NPC1_BRAIN);
        Engine.player.EnterInteractiveAnim(true);

        MoveNext(this);
    }


    /// <summary>
    /// Only stage 1 has a visual state; other values leave the animator untouched.
    /// </summary>
    public override void SetProcessIndex(int index)
    {
        if (index == 1)
        {
            animator.SetTrigger(NAKeys.NPC1_DEAD);
        }
    }
}
