/*
 * Base animation event receiver: attack begin and end switch the monster's DamageChecking window,
 * Footsteps plays "step", ExecuteFinish raises onMonsterExecuteAnimFinished and InjuredFinish
 * clears Injured. Awake finds the monster and audio in parents.
 */
using UnityEngine;

public class MonsterAnimEvents : MonoBehaviour {
    protected MonsterBase monster;
    protected SyncPositionAudioLibrary audio;

    protected void Awake() {
        monster = GetComponentInParent<MonsterBase>();
        audio = GetComponentInParent<SyncPositionAudioLibrary>();
    }

    protected virtual void AttackBegin() {
        monster.flags.TurnOn(MonsterBase.Flags.DamageChecking);
    }

    protected virtual void AttackEnd() {
        monster.flags.TurnOff(MonsterBase.Flags.DamageChecking);
    }

    protected void Footsteps() {
        audio.Play("step");
    }

    protected void ExecuteFinish() {
        Events.onMonsterExecuteAnimFinished?.Invoke();
    }

    protected void InjuredFinish() {
        monster.flags.TurnOff(MonsterBase.Flags.Injured);
    }
}
