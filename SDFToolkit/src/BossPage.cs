using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The boss HP bar: shown when a boss fight starts, set on each hit, hidden when the fight ends.
/// It adds no history.
/// </summary>
public class BossPage : UIPage
{
    [SerializeField] private RawImage hpBar;

    private void OnEnable()
    {
        Events.onBossFightStart += OnBossFightStart;
        Events.onBossTakeDamage += OnBossTakeDamage;
        Events.onBossFightFinish += OnBossFightFinish;
    }

    private void OnDisable()
    {
        Events.onBossFightStart -= OnBossFightStart;
        Events.onBossTakeDamage -= OnBossTakeDamage;
        Events.onBossFightFinish -= OnBossFightFinish;
    }

    private void OnBossFightStart(MonsterBase boss)
    {
        hpBar.material.SetFloat(GameUI.shpropPercent, 1);
        Open(openBG: false, addRecord: false);
    }

    private void OnBossTakeDamage(float hpPercent)
    {
        hpBar.material.SetFloat(GameUI.shpropPercent, hpPercent);
    }

    private void OnBossFightFinish(MonsterBase boss)
    {
        Close(removeRecord: false);
    }
}
