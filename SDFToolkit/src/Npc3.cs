/*
 * Multi-stage NPC whose dialog drives animations sentence by sentence. Start builds a tree keyed
 * first by stage (0 to 2) and then by sentence index, and OnSentenceFinish looks up (stage,
 * sentence) in it. For example, sentence 11 at stage 0 triggers the snack hand-over and pauses the
 * dialog. Entering the trigger auto-walks the player to talkPos, and the dialog starts about 1.5
 * seconds after arrival. Animation events forwarded by Npc3AnimEventHandler reopen or close the
 * dialog page, and SetProcessIndex moves the NPC to a per-stage spot.
 */
using DG.Tweening;
using UnityEngine;

public class Npc3 : Npc, IEventTrigger, IDialogger
{
    /// <summary>
    /// Set only on the first arrival; OnDialogFinish, OnHelpFinish and the stage 1 and 2 triggers
    /// use it, so they rely on OnPlayerArrive having run.
    /// </summary>
    private Player player;

    public ValuableSO b4;


    [SerializeField]
    private Transform npc3_0Position;
    [SerializeField]
    private Transform npc3_1Position;
    [SerializeField]
    private Transform npc3_2Position;


    private DialogNode tree;
    /// <summary>
    /// 0.65 units to the left of the NPC.
    /// </summary>
    private Vector3 talkPos => transform.position + Vector3.right * -0.65f;

    private void Start()
    {
        tree = new DialogNode();

        // 0
        var tree0 = new DialogNode();

        // 3, 11, 12, 15
        var index0_3 = new DialogTrigger(() =>
        {
            animator.SetTrigger(NAKeys.NPC3_GIVE_BRAIN);
        });
        var index0_11 = new DialogTrigger(() =>
        {
            animator.SetTrigger(NAKeys.NPC3_GIVE_SNACK);
        });
        var index0_12 = new DialogTrigger(() =>
        {
            animator.SetTrigger(NAKeys.NPC3_SNACKING);
        });
        var index0_15 = new DialogTrigger(() =>
        {
            animator.SetTrigger(NAKeys.NPC3_LEAVE);
        });
        // Every trigger keeps the default result Pause, so the dialog halts after these sentences
        // until PlayDialogAgain makes the page visible again.
        tree0.AddChild(3, index0_3);
        tree0.AddChild(11, index0_11);
        tree0.AddChild(12, index0_12);
        tree0.AddChild(15, index0_15);

        // 1
        var tree1 = new DialogNode();
        // 3
        var index1_3 = new DialogTrigger(() =>
        {
            player.EnterInteractiveAnim();
            animator.SetTrigger(NAKeys.NPC3_HELP);
        });
        tree1.AddChild(3, index1_3);

        // 2
        var tree2 = new DialogNode();
        // 8
        var index2_8 = new DialogTrigger(() =>
        {
            player.EnterInteractiveAnim();
            animator.SetTrigger(NAKeys.NPC3_LEAVE);
        });
        tree2.AddChild(8, index2_8);

        // Root keys are stages; a stage with no entry, such as 3, makes every sentence return
        // Continue.
        tree.AddChild(0, tree0);
        tree.AddChild(1, tree1);
        tree.AddChild(2, tree2);
    }

    /// <summary>
    /// 玩家到达后，软控制
    /// </summary>
    public void OnPlayerArrive(Player player)
    {
        if (this.player == null)
        {
            this.player = player;
        }
        // The stage is captured at arrival, so the face-to-face setup after the 0.5-second delay
        // runs only for an arrival at stage 0.
        int preIndex = ProcessIndex;
        DOVirtual.DelayedCall(0.5f, () =>
        {
            if (preIndex == 0)
            {
                player.EnterInteractiveAnim();
                animator.SetTrigger(NAKeys.NPC3_FACE_TO_FACE);
            }
        }).onComplete += () =>
        {
            // Chained on completion of the first delay, so the dialog opens 0.5 + 1.0 seconds
            // after arrival.
            DOVirtual.DelayedCall(1.0f, () =>
            {
                Events.onDialogStart?.Invoke(this);
            });
        };
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (!other.CompareTag("Player"))
        {
            return;
        }

        // No auto-walk starts while the player is frozen.
        if (GameState.Has(GameState.Capabilities.FreezePlayer))
        {
            return;
        }

        var player = other.GetComponent<Player>();
        var info = new Player.AutoMoveInfo
        {
            faceDirAfterArrive = 1,
            position = talkPos
        };
        player.SetAutoMove(info, this);

    }

    public override DialogResult OnSentenceFinish(DialogPage page, int index)
    {
        // Example: at stage 1, sentence 3 reaches index1_3, which locks the player, plays the help
        // animation and pauses the dialog.
        return tree.Process(ProcessIndex, index);
    }

    public void PlayDialogAgain()
    {
        GameUI.Instance.dialogPage.SetVisiable(true);
    }

    public void OnLeaveFinish()
    {
        GameUI.Instance.dialogPage.Close();
    }

    public override void OnDialogFinish(bool readAllSentence = true)
    {
        player.QuitInteractiveAnim();
        // Stage 0 gives b4 and applies the stage-1 pose, and stage 2 hides the NPC; MoveNext then
        // bumps the stored stage (0 to 1, 2 to 3), matching the pose applied here.
        if (ProcessIndex == 0)
        {
            player.Pickup(b4);
            SetProcessIndex(1);
        }
        else if (ProcessIndex == 2)
        {
            SetProcessIndex(3);
        }

        MoveNext(this);
    }

    public void OnHelpFinish()
    {
        // Disables only the collider and keeps the visual, then shows the player and reopens the
        // dialog page.
        SetEnable(false, false);
        player.ShowVisual();
        PlayDialogAgain();
    }

    public override void TransportTo(int index)
    {
        // Only poses the NPC; the shared stage dictionary is left unchanged.
        SetProcessIndex(index);
        SetEnable(true);
    }

    public override void SetProcessIndex(int index)
    {
        switch (index)
        {
            case 0:
                transform.position = npc3_0Position.position;
                animator.SetTrigger(NAKeys.NPC3_IDLE);
                break;
            case 1:
                transform.position = npc3_1Position.position;
                animator.SetTrigger(NAKeys.NPC3_AILMENTS);
                break;
            case 2:
                transform.position = npc3_2Position.position;
                animator.SetTrigger(NAKeys.NPC3_IDLE);
                break;
            case 3:
                // Stage 3 turns off both the visual and the collider.
                SetEnable(false);
                break;
            default:
                break;
        }
    }
}
