/*
 * Boss monster with four blade colliders that animation events switch on and off. It sleeps until
 * Land triggers the wake-up animation and WakeUpFinish clears Sleep; only then does the tree's
 * condition let it run execute or a random attack. Damage checks cover every active blade plus the
 * current attack's colliders. On death it turns the arena bounds off, grants batteryA if the map
 * is not yet Finished, and saves.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class M10 : UtilMonster, IMapDataSaver {
    public bool blade0;
    public bool blade1;
    public bool blade2;
    public bool blade3;

    public Collider2D[] bladerColliders;

    public GameObject[] bounds = default!;

    [SerializeField] CameraArea area;
    [SerializeField] ValuableSO batteryA = default!;

    /// <summary>
    /// Each true argument switches that blade off and false leaves it alone; DamageChecking stays
    /// on until all four are off, so with blade0 and blade1 on, TurnOffBlade(true) keeps it on.
    /// </summary>
    public void TurnOffBlade(bool blade0 = false, bool blade1 = false, bool blade2 = false, bool blade3 = false) {
        if (blade0) {
            this.blade0 = false;
        }

        if (blade1) {
            this.blade1 = false;
        }

        if (blade2) {
            this.blade2 = false;
        }

        if (blade3) {
            this.blade3 = false;
        }

        flags.TurnOff(Flags.HasAttackedPlayer);
        if (!this.blade0 && !this.blade1 && !this.blade2 && !this.blade3) {
            flags.TurnOff(Flags.DamageChecking);
        }
    }

    public void TurnOnBlade(bool blade0 = false, bool blade1 = false, bool blade2 = false, bool blade3 = false) {
        if (blade0) {
            this.blade0 = true;
        }

        if (blade1) {
            this.blade1 = true;
        }

        if (blade2) {
            this.blade2 = true;
        }

        if (blade3) {
            this.blade3 = true;
        }

        flags.TurnOff(Flags.HasAttackedPlayer);

        // Tests the arguments, not the fields, so a call with every argument false leaves
        // DamageChecking as it was.
        if (blade0 || blade1 || blade2 || blade3) {
            flags.TurnOn(Flags.DamageChecking);
        }
    }

    void Start() {
        tree = new BehaviourTree();
        Sequence root = new Sequence();
        // The tree does nothing while the boss is asleep, dead or waking up.
        root.AddChild(new Leaf(new Condition(() => !flags.Has(Flags.Sleep) && !flags.Has(Flags.Dead)
                                                                          && !flags.Has(Flags.WakingUp))));

        Selector attackSelector = new Selector();
        attackSelector.AddChild(this.MoveToAndExecuteStrategy());

        attackSelector.AddChild(new Leaf(new RandMutiAttacksStrategy(Entity.Player, this,
            () => !flags.Has(Flags.Dead) && !flags.Has(Flags.Injured),
            currentAttack => {
                //随机选择攻击
                var index = Random.Range(0, attackHandlers.Length);
                return attackHandlers[index].so;
            }

        )));
        root.AddChild(attackSelector);
        tree.AddChild(root);
    }

    public override void CheckAttackDamage(MonsterAttackSO so) {
        if (!flags.Has(MonsterBase.Flags.DamageChecking)) {
            return;
        }

        // Blades map to bladerColliders 0 to 3, so the array needs four entries whenever every
        // blade can be on.
        if (blade0) {
            CheckHitPlayer(so, bladerColliders[0]);
        }

        if (blade1) {
            CheckHitPlayer(so, bladerColliders[1]);
        }

        if (blade2) {
            CheckHitPlayer(so, bladerColliders[2]);
        }

        if (blade3) {
            CheckHitPlayer(so, bladerColliders[3]);
        }

        // so.attackIndex selects the handler whose colliders are also tested.
        foreach (var t in attackHandlers[so.attackIndex].colliders) {
            CheckHitPlayer(so, t);
        }
    }

    public void Land() {
        animator.SetTrigger(MAKeys.WakeUp);
        audioLibrary.Play("land");
        SetBossAreaEnable(true);
    }

    /**
     * 在醒来动画中的关键帧调用
     */
    public void WakeUpFinish() {
        flags.TurnOff(Flags.Sleep);
        flags.TurnOn(Flags.FoundPlayer);
        Events.onBossFightStart?.Invoke(this);
    }

    void SetBossAreaEnable(bool enable) {
        foreach (var bound in bounds) {
            bound.gameObject.SetActive(enable);
        }
    }

    public void OnDead() {
        SetBossAreaEnable(false);
        // Save below sets MapFlag.Finished, so a map already marked finished gives no battery.
        if ((Saves.Instance.GetCurrentMapData().mapFlag & MapFlag.Finished) == 0) {
            Engine.player.Pickup(batteryA, true);
        }

        Saves.Instance.Save(this, writeToDisk: true);
    }

    public void Save(Saves save, ref MapData mapData) {
        mapData.mapFlag |= MapFlag.Finished;
    }

    public void Load(Saves save, in MapData mapData, in PlayerData playerData) {
    }

    protected override void DoDeadFx(MonsterBodyPart.PartType partType) {
        animator.SetTrigger(MAKeys.BodyDead);
        audioLibrary.Play(MAKeys.Audio_BodyDead);
    }
}
