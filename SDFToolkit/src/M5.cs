/*
 * M5AttackStrategy keeps one of three attack assets as the current choice, fails while the monster
 * is attacking, and re-rolls that choice every 2 seconds. MoveToBestAttackPos sends the controller
 * toward a standing point for it. M5 is a boss whose tree only acts while it is awake, alive and
 * not injured. It then tries its execute strategy and, after that, a random multi-attack strategy.
 * WakeUp and WakeUpFinish must run in that order to leave the sleeping state. Death disables the
 * boss area bounds and saves the map as finished.
 */
using UnityEngine;
using static MAKeys;
public class M5AttackStrategy : IStrategy
{
    Player player;
    M5 m5;
    MonsterAttackSO attack0;
    MonsterAttackSO attack1;
    MonsterPounceAttackSO attack2;
    MonsterAttackSO currentAttackSO;

    float percent;

    float lastPickUpTime = -1;

    public M5AttackStrategy(Player player, M5 m5, MonsterAttackSO atk0, MonsterAttackSO atk1, MonsterPounceAttackSO atk2)
    {
        this.player = player;
        this.m5 = m5;

        this.attack0 = atk0;
        this.attack1 = atk1;
        this.attack2 = atk2;
    }

    public Node.Status Process()
    {
        if (m5.flags.Has(MonsterBase.Flags.IsAttacking))
        {
            return Node.Status.Failure;
        }

        DstAndDirToPlayer();

        // Re-picks when nothing is chosen yet or more than 2 seconds have passed since the last
        // pick.
        if (currentAttackSO == null || lastPickUpTime + 2 < Time.time)
        {
            PickUpAttack();
        }

        return Node.Status.Running;
    }

    void PickUpAttack()
    {
        MonsterAttackSO res = null;
        // Integer Random.Range excludes the upper bound, so type is 0, 1 or 2 and res always ends
        // up as one of the three attacks.
        int type = Random.Range(0, 3);
        if (type == 0)
            res = attack0;
        else if (type == 1)
            res = attack1;
        else if (type == 2)
            res = attack2;

        lastPickUpTime = Time.time;

        currentAttackSO = res;
    }

    bool MoveToBestAttackPos()
    {
        Vector2 playerPos = player.transform.position;
        Vector2 monsterPos = m5.transform.position;

        float dst = m5.DstToPlayer();

        // Both ends of the range are inclusive; inside it, no new movement target is set.
        if (dst >= currentAttackSO.attackRange.x && dst <= currentAttackSO.attackRange.y)
        {
            return true;
        }


        // Candidate spots sit 0.3 beyond the minimum range on each side of the player. Example:
        // player x=10, range.x=2, monster x=15 gives 12.3 and 7.7, at gaps 2.7 and 7.3, so 12.3 is
        // chosen.
        Vector2 pos0 = playerPos + Vector2.right * (currentAttackSO.attackRange.x + 0.3f);
        Vector2 pos1 = playerPos + Vector2.left * (currentAttackSO.attackRange.x + 0.3f);

        float dst0 = Mathf.Abs(monsterPos.x - pos0.x);
        float dst1 = Mathf.Abs(monsterPos.x - pos1.x);

        m5.controller.SetNewTarget(dst0 < dst1 ? pos0 : pos1);

        return false;
    }

    (float, float) DstAndDirToPlayer()
    {
        Vector2 playerPos = player.transform.position;
        Vector2 monsterPos = m5.transform.position;

        float dst = Mathf.Abs(playerPos.x - monsterPos.x);
        float dir = Mathf.Sign(playerPos.x - monsterPos.x);
        return (dst, dir);
    }
}
public class M5 : UtilMonster, IMapDataSaver
{
    public GameObject[] bounds;
    [SerializeField] private Collider2D bodyColl;
    void Start()
    {
        tree = new BehaviourTree("behaviour Tree");

        Sequence seq = new(null);

        // Fails while the boss sleeps, wakes, is dead or injured, which stops the whole sequence
        // for that tick.
        Leaf deadCondition = new(new Condition(() =>
                !flags.Has(Flags.Sleep) && !flags.Has(Flags.Dead) && !flags.Has(Flags.WakingUp) && !flags.Has(Flags.Injured)
            )
        );

        Selector selectFindOrDead = new();
        selectFindOrDead.AddChild(MoveToAndExecuteStrategy());

        // The attack leaf keeps its own liveness check, and the pickUpAttack callback chooses each
        // next attack.
        selectFindOrDead.AddChild(new Leaf(new RandMutiAttacksStrategy(Entity.Player, this,
            () => !flags.Has(Flags.Dead) && !flags.Has(Flags.Injured), pickUpAttack)
        ));


        seq.AddChild(deadCondition);
        seq.AddChild(selectFindOrDead);

        tree.AddChild(seq);
    }

    public override void SetFaceDir(int faceDir)
    {
        Vector3 scale = transform.localScale;
        // With a player present, the sprite flips toward the player regardless of the argument,
        // though faceDir still stores the argument.
        if (Entity.Player != null)
        {
            transform.localScale = new Vector3(DirToPlayer(), scale.y, 1);
        }
        else
        {
            transform.localScale = new Vector3(faceDir, scale.y, 1);
        }
        this.faceDir = faceDir;
    }
    private MonsterAttackSO pickUpAttack(MonsterAttackSO current)
    {
        // Ignores the current attack and indexes 0 to 2, so attackHandlers must hold at least
        // three entries.
        int a = Random.Range(0, 3);
        return attackHandlers[a].so;
    }
    public void WakeUp()
    {
        // Only a sleeping boss can wake up; repeated calls do nothing.
        if (!flags.Has(Flags.Sleep))
            return;

        flags.TurnOn(MonsterBase.Flags.WakingUp);
        flags.TurnOff(MonsterBase.Flags.Sleep);

        // The body collider stays off until WakeUpFinish, and the WakingUp flag keeps the tree's
        // first condition failing meanwhile.
        bodyColl.enabled = false;
        animator.SetTrigger(MAKeys.WakeUp);
        audioLibrary.Play("down");
        SetBossAreaEnable(true);
    }


    public void WakeUpFinish()
    {
        bodyColl.enabled = true;
        // Setting FoundPlayer here lets the tree start fighting on the next tick.
        flags.TurnOn(MonsterBase.Flags.FoundPlayer);
        flags.TurnOff(MonsterBase.Flags.WakingUp);

        Events.onBossFightStart?.Invoke(this);
    }

    public void OnDead()
    {
        SetBossAreaEnable(false);
        // Saving calls Save below, which marks the map data as Finished.
        Saves.Instance.Save(this, true);
    }

    void SetBossAreaEnable(bool enable)
    {
        foreach (var area in bounds)
        {
            area.gameObject.SetActive(enable);
        }
    }
    public void Save(Saves save, ref MapData mapData)
    {
        mapData.mapFlag |= MapFlag.Finished;
    }

    public void Load(Saves save, in MapData mapData, in PlayerData playerData)
    { }
}
