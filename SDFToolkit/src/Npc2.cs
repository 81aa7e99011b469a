/*
 * Second NPC that gates a set of world triggers, which start out disabled. While the stage is 0,
 * the player entering is walked to 0.7 units left of the NPC, facing 1. One second after arrival
 * the dialog starts and the NPC's collider is switched off so it cannot fire again. Finishing the
 * dialog gives item b3, releases the player, enables the triggers and advances the stage. A loaded
 * stage above 0 enables them as well.
 */
using DG.Tweening;
using UnityEngine;

public class Npc2 : Npc, IMapDataSaver, IDialogger, IEventTrigger
{
    [SerializeField]
    private ValuableSO b3;
    [SerializeField]
    private WorldTrigger[] allTriggers;

    private void Start()
    {
        foreach (var trigger in allTriggers)
        {
            trigger.flag.TurnOn(WorldTrigger.Flag.Disable);
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        // Once the dialog has been completed, the NPC no longer pulls the player in.
        if (ProcessIndex > 0)
        {
            return;
        }

        if (!other.CompareTag("Player"))
        {
            return;
        }

        Vector2 position = transform.position + Vector3.left * 0.7f;
        var player = other.GetComponent<Player>();
        var info = new Player.AutoMoveInfo(position, 1);
        player.SetAutoMove(info, this);
    }


    public override void OnDialogFinish(bool readAllSentence = true)
    {
        var player = Engine.player;
        player.Pickup(b3);
        player.QuitInteractiveAnim();


        foreach (var trigger in allTriggers)
        {
            trigger.flag.TurnOff(WorldTrigger.Flag.Disable);
        }
        MoveNext(this);
    }

    public void OnPlayerArrive(Player player)
    {
        DOVirtual.DelayedCall(1, () =>
        {
            Events.onDialogStart?.Invoke(this);
            coll.enabled = false;
        });
    }

    public override void SetProcessIndex(int index)
    {
        if(index > 0)
        {
            foreach (var trigger in allTriggers)
            {
                trigger.flag.TurnOff(WorldTrigger.Flag.Disable);
            }
        }
    }
}
