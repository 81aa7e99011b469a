/*
 * One-use trigger that wakes m5 on interaction and listens to global boss-fight events. When the
 * fight starts it raises both walls and sets hasBound on the boss camera area if one is assigned,
 * and when the fight ends it lowers the walls.
 */
using UnityEngine;

public class Terminal : WorldTrigger
{
    [SerializeField]
    private M5 m5;

    [SerializeField]
    private GameObject leftWall;
    [SerializeField]
    private GameObject rightWall;
    [SerializeField]
    private CameraArea bossArea;


    protected override void OnEnable()
    {
        base.OnEnable();

        // Subscribed in OnEnable and removed in OnDisable, so a disabled terminal no longer reacts
        // to boss events.
        Events.onBossFightStart += OnBossFightStart;
        Events.onBossFightFinish += OnBossFightFinish;
    }

    private void OnDisable()
    {
        Events.onBossFightStart -= OnBossFightStart;
        Events.onBossFightFinish -= OnBossFightFinish;
    }

    private void OnBossTrigger(MonsterBase monster)
    {
        if (bossArea != null)
        {
            bossArea.hasBound = true;
        }

        leftWall.gameObject.SetActive(true);
        rightWall.gameObject.SetActive(true);
    }

    private void OnBossFightFinish(MonsterBase boss)
    {
        leftWall.gameObject.SetActive(false);
        rightWall.gameObject.SetActive(false);
    }

    public override void Interactive(Player player)
    {
        // The Used flag is not cleared in this class, so the terminal wakes m5 at most once.
        if (flag.Has(WorldTrigger.Flag.Used))
        {
            return;
        }


        flag.TurnOn(WorldTrigger.Flag.Used);
        interactiveIcon.Hide();

        m5.WakeUp();
    }

    private void OnBossFightStart(MonsterBase boss)
    {
        OnBossTrigger(boss);
    }
}
