/*
 * Plays the maps from saves left there. It checks what monsters, bosses and traps do to the player
 * and what the player does to them. It then checks the behaviour-tree nodes and the damage rules
 * on monsters built in a scene by hand. Map tests seed Random before writing the save, so runs
 * repeat. Helpers find monsters by object name, fire through the host's aim and mouse commands,
 * and read a monster's audio library to tell which sounds it played.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Flags = MonsterBase.Flags;
using Status = Node.Status;

/// <summary>
/// The monsters', bosses' and traps' jobs in the maps, reached by a save left there.
/// </summary>
public class MonsterTests : GameTest
{

    private static T Monster<T>(string name = null) where T : MonsterBase
    {
        // The object name defaults to the type name, so a map's M1 is found as "M1".
        return StandIn.Find(name ?? typeof(T).Name).GetComponent<T>();
    }

    /// <summary>
    /// Continues a save left in the map with the player at x, with that hp, a pistol and an LFG.
    /// </summary>
    private void Play(MapIndex map, float x, float hp = 100)
    {
        // A fixed seed keeps the monsters' random choices, and so the timings below, the same on
        // every run.
        UnityEngine.Random.InitState(5);
        WriteSave(data =>
        {
            data.leaveMapIndex = map;
            var mapData = data.mapDatas[(int)map];
            mapData.playerPos = new Vector3(x, 0, 0);
            mapData.hp = hp;
            // The LFG joins that map's weapons, and AimLfgAt selects it with Alpha3.
            mapData.weaponDatas.Add(new WeaponData(ItemUniqueType.Weapon_LFG, 10, 0, false));
        });
        ToMainMenu();
        EnterGame(newGame: false);
    }

    /// <summary>
    /// With the aim held, fires at that height on the monster.
    /// </summary>
    private void Shoot(Component monster, float y)
    {
        string aim = $"aim {monster.transform.position.x} {y}";
        // Aims, waits 0.3 s, aims again right before Mouse0, then leaves 0.1 s for the hit.
        Do(aim, "wait 0.3", aim, "key Mouse0", "wait 0.1");
    }

    /// <summary>
    /// Takes the LFG and aims it, until the monster comes within reach of a shot.
    /// </summary>
    private void AimLfgAt(UtilMonster monster)
    {
        // Mouse1 is held for 20 s to keep the LFG aimed while the monster closes in. The assert
        // fails if the monster is not within 4.5 inside 15 s.
        Do("key Alpha3", "wait 0.6", "hold Mouse1 20", "wait 0.5");
        Assert.True(RunUntil(() => monster.DstToPlayer() < 4.5f, 15));
    }

    private static bool Played(Component owner, string sound)
    {
        var library = owner.GetComponent<AudioLibrary>();
        // A sound counts as played when the sources dictionary holds an entry under its name.
        return ((Dictionary<string, AudioSource>)Build.Get(library, "sources")).ContainsKey(sound);
    }

    private static bool Has(string item) => P.inventory.itemList.Any(i => i.name == item);

    [Fact]
    public void M1SeesChasesGivesUpAfterTheChaseTimeAndWalksBack()
    {
        Play(MapIndex.OriginalLab, 0);
        var m1 = Monster<M1>();
        Do("hold D 2.8", "wait 3");
        Assert.True(m1.flags.Has(Flags.FoundPlayer));
        // Aiming and walking left for 5 s draws M1 past x 13 before it gives up.
        Do("aim -20 1", "hold A 5", "wait 1");
        Assert.True(m1.transform.position.x < 13);

        Assert.True(RunUntil(() => m1.flags.Has(Flags.ReturnToInitPos), 8));
        Assert.False(m1.flags.Has(Flags.FoundPlayer));
        Assert.True(RunUntil(() => !m1.flags.Has(Flags.ReturnToInitPos), 10));
        // M1 is back at its start, x 14, facing left.
        Assert.Equal(14, m1.transform.position.x, 0.1);
        Assert.Equal(-1, m1.faceDir);
    }

    [Theory]
    [InlineData("M1", 10, 4)]
    [InlineData("M2", 105, 8)]
    [InlineData("M6", 146, 6)]
    public void StaticRandomAndPounceAttacksHurtThePlayer(string name, float x, float damage)
    {
        Play(MapIndex.OriginalLab, x);
        var monster = Monster<UtilMonster>(name);
        bool pounces = name != "M1";
        // M1 attacks in place, while M2 and M6 must be pouncing while they attack.
        Assert.True(RunUntil(() => monster.flags.Has(Flags.IsAttacking)
            && pounces == (monster.controller.moveState == MonsterController.MoveState.Pounce), 20));
        float hp = P.HP;
        Assert.True(RunUntil(() => P.HP < hp, 1));
        // The first hit costs exactly the damage given for that monster, and another hit follows
        // within 5 s.
        Assert.Equal(hp - damage, P.HP);
        Assert.True(RunUntil(() => P.HP < hp - damage, 5));
    }

    [Fact]
    public void APounceCutShortByTheEndOfItsAttackStateIsFinished()
    {
        Play(MapIndex.OriginalLab, 105);
        var m2 = Monster<M2>();
        Assert.True(RunUntil(() => m2.controller.moveState == MonsterController.MoveState.Pounce, 20));
        ((Animator)Build.Get(m2, "animator")).SetTrigger("Idle");
        Assert.True(RunUntil(() => !m2.flags.Has(Flags.IsAttacking), 0.1f));
        StandIn.Frame(GameHost.FrameTime);
        Assert.NotEqual(MonsterController.MoveState.Pounce, m2.controller.moveState);
    }

    [Fact]
    public void ShotsAndMeleeHurtBodyPartsByTheirMultiplierAndStagger()
    {
        Play(MapIndex.OriginalLab, 124);
        var m3 = Monster<M3>();
        Do("hold Mouse1 2", "wait 0.5");
        Shoot(m3, 1.7f);
        // A head shot at height 1.7 leaves 60 HP, while a body shot at 0.9 takes only 10 more. The
        // same shot is scaled by the part it hits.
        Assert.Equal(60, m3.HP);
        Do("wait 0.3");
        Shoot(m3, 0.9f);
        Assert.Equal(50, m3.HP);

        Do("wait 1.2");
        // Waits until M3 is close, not attacking, and still on attack cooldown, so the melee lands
        // while M3 cannot strike back.
        Assert.True(RunUntil(() => m3.DstToPlayer() < 1.4f && !m3.flags.Has(Flags.IsAttacking) && !m3.AttackCdOk(), 10));
        Do("key Mouse0", "wait 0.3");
        // The melee takes 40, from 50 to 10, and staggers M3. The stagger ends within a second.
        Assert.Equal(10, m3.HP);
        Assert.True(m3.flags.Has(Flags.Injured));
        Assert.True(RunUntil(() => !m3.flags.Has(Flags.Injured), 1));
    }

    [Theory]
    [InlineData("M1", 8, false)]
    [InlineData("M2", 105, true)]
    public void DeathStopsTheMonsterAndTheLfgExplodesOneThatCanExplode(string name, float x, bool explodes)
    {
        Play(MapIndex.OriginalLab, x);
        var monster = Monster<UtilMonster>(name);
        AimLfgAt(monster);
        Shoot(monster, 1.2f);

        Assert.Equal(0, monster.HP);
        Assert.True(monster.flags.Is(Flags.Dead));
        // The explosion and the death sounds exclude each other: M2 explodes, M1 dies.
        Assert.Equal(explodes, Played(monster, "explode"));
        Assert.NotEqual(explodes, Played(monster, "dead0") || Played(monster, "dead1"));
        // Every body part, inactive ones included, is switched off.
        Assert.All(monster.GetComponentsInChildren<MonsterBodyPart>(true), p => Assert.False(p.gameObject.activeSelf));
        var at = monster.transform.position;
        float hp = P.HP;
        // Two seconds later the body has not moved and has not hurt the player.
        Do("wait 2");
        Assert.Equal(at, monster.transform.position);
        Assert.Equal(hp, P.HP);
    }

    [Fact]
    public void AMonsterExecutesTheDownedPlayer()
    {
        // M1 hits for 4, so its first hit at 4 HP downs the player.
        Play(MapIndex.OriginalLab, 10, hp: 4);
        var m1 = Monster<M1>();
        Assert.True(RunUntil(() => m1.flags.Has(Flags.DoingExecute), 15));
        Assert.True(P.actionFlag.Has(ActionFlag.Dead) || P.actionFlag.Has(ActionFlag.IsDying));
        Assert.True(P.actionFlag.Has(ActionFlag.Hide));
        // The executing M1 stands at the player's x and faces the other way.
        Assert.Equal(P.transform.position.x, m1.transform.position.x, 0.01);
        Assert.Equal(-P.faceDir, m1.faceDir);
        Assert.True(IsOpen(Page<GameOverPage>()));
    }

    [Fact]
    public void TheTerminalWakesBossM5WallsCloseItsBarFallsAndItsDeathFinishesTheMap()
    {
        Play(MapIndex.DefensiveBase, 124);
        var m5 = Monster<M5>();
        var bossPage = Page<BossPage>();
        var walls = new[] { StandIn.Find("leftWall"), StandIn.Find("rightWall") };
        var area = StandIn.Find("bossArea").GetComponent<CameraArea>();
        Assert.DoesNotContain(walls, w => w.activeSelf);

        // E at x 124 wakes M5, then both walls close and the camera area gets a bound.
        Do("key E", "wait 0.5");
        Assert.True(m5.flags.Has(Flags.WakingUp));
        Assert.True(RunUntil(() => IsOpen(bossPage), 3));
        Assert.All(walls, w => Assert.True(w.activeSelf));
        Assert.True(area.gameObject.activeSelf && area.hasBound);

        AimLfgAt(m5);
        Shoot(m5, 1.2f);
        var bar = ((RawImage)Build.Get(bossPage, "hpBar")).material;
        Assert.True(m5.HP < 300);
        // The bar's percent is HP over 300, so for example 150 HP gives 0.5.
        Assert.Equal(m5.HP / 300, bar.GetFloat(GameUI.shpropPercent), 3);
        Do("wait 0.8");
        Shoot(m5, 1.2f);
        Assert.True(m5.flags.Has(Flags.Dead));

        // After the death, the page closes, the walls open, the camera area is switched off and
        // the map is saved as finished.
        Do("wait 1.5");
        Assert.False(IsOpen(bossPage));
        Assert.DoesNotContain(walls, w => w.activeSelf);
        Assert.False(area.gameObject.activeSelf);
        Assert.True(ReadSave().mapDatas[(int)MapIndex.DefensiveBase].mapFlag.Has(MapFlag.Finished));
    }

    [Fact]
    public void BossM10LandsAtItsTriggerAndGivesBatteryAOnce()
    {
        Play(MapIndex.EnergyStation, 148);
        // The second round reloads the map to fight again and checks that the reward is not
        // repeated.
        for (int fight = 0; fight < 2; fight++)
        {
            var m10 = Monster<M10>();
            Assert.True(m10.flags.Has(Flags.Sleep));
            // Walking right for a second from x 148 wakes the sleeping M10 and closes the left
            // wall.
            Do("aim 160 1", "hold D 1", "wait 1");
            Assert.True(StandIn.Find("leftWall").activeSelf);
            Assert.True(RunUntil(() => IsOpen(Page<BossPage>()), 3));
            Assert.True(m10.flags.Has(Flags.FoundPlayer) && !m10.flags.Has(Flags.Sleep));

            m10.GetComponentInChildren<MonsterBodyPart>().TakeDamage(DamageType.Gun, 300);
            Do("wait 1.5");
            Assert.True(Has("BatteryA"));
            Assert.False(StandIn.Find("leftWall").activeSelf);
            Assert.True(ReadSave().mapDatas[(int)MapIndex.EnergyStation].mapFlag.Has(MapFlag.Finished));

            Engine.Instance.SwitchScene(SceneIndex.EnergyStation);
            // Waits for a new M10 object from the reloaded scene.
            Assert.True(RunUntil(() => GameState.Is(GameState.GamePlay) && Monster<M10>() != m10, 15));
        }
        // After both fights, BatteryA is held only once.
        Assert.Single(P.inventory.itemList, i => i.name == "BatteryA");
    }

    [Theory]
    [InlineData(MapIndex.OriginalLab, 190, "Trap")]
    [InlineData(MapIndex.EnergyStation, 130, "Trap1")]
    [InlineData(MapIndex.DefensiveBase, 105, "Trap2")]
    [InlineData(MapIndex.DefensiveBase, 89.5f, "M4")]
    [InlineData(MapIndex.EnergyStation, 112, "M9")]
    public void TrapsExecuteThePlayerAndShowTheirKillCard(MapIndex map, float x, string killer)
    {
        Play(map, x);
        // Starting at x puts the player within the killer's reach, so the game ends within ten
        // seconds.
        Assert.True(RunUntil(() => GameState.Is(GameState.GameOver), 10));
        Assert.True(P.actionFlag.Has(ActionFlag.Hide));
        var card = Page<GameOverPage>().GetComponentsInChildren<Image>().First(i => i.name == "killcardImage");
        Assert.Equal(killer + "KillCard", card.sprite.name);
        Do("wait 0.5");
        // Only killers that are monsters carry execute flags, and M9 also faces the player.
        if (StandIn.Find(killer).GetComponent<MonsterBase>() is MonsterBase monster)
        {
            Assert.True(monster.flags.Has(Flags.DoingExecute));
            if (monster is M9 m9) Assert.Equal(-P.faceDir, m9.faceDir);
        }
    }

    [Theory]
    [InlineData(MapIndex.OriginalLab, "M1 M2 M3 M6 M11")]
    [InlineData(MapIndex.EnergyStation, "M7 M8 M9")]
    [InlineData(MapIndex.DefensiveBase, "M14")]
    public void EveryMonsterClassRunsItsOwnTree(MapIndex map, string names)
    {
        Play(map, 0);
        foreach (var name in names.Split(' '))
        {
            var monster = Monster<UtilMonster>(name);
            float x = monster.transform.position.x;
            // The player is moved 4 left of each monster in turn. Each tree must find the player,
            // then attack or move more than 0.5.
            P.PortalTo(new Vector3(x - 4, 0, 0));
            Assert.True(RunUntil(() => monster.flags.Has(Flags.FoundPlayer)
                && (monster.flags.Has(Flags.IsAttacking) || Mathf.Abs(monster.transform.position.x - x) > 0.5f), 8), name);
        }
    }
}

/// <summary>
/// The rules of the monsters' behaviour tree and of their damage, on plain objects.
/// </summary>
public class MonsterRuleTests : TestBase
{
    /// <summary>
    /// Wraps a delegate as a leaf's strategy, so the test chooses each tick's result.
    /// </summary>
    private sealed class Step : IStrategy
    {
        private readonly Func<Status> next;
        public Step(Func<Status> next) { this.next = next; }
        public Status Process() => next();
    }

    [Fact]
    public void TreeNodesRunTheirChildrenByTheirRules()
    {
        var log = new List<string>();
        Leaf Leaf(string name, params Status[] results)
        {
            int i = 0;
            // Returns the results in order and then repeats the last one. Each run is logged by
            // name.
            return new Leaf(new Step(() => { log.Add(name); return results[Math.Min(i++, results.Length - 1)]; }));
        }
        T With<T>(T node, params Node[] children) where T : Node
        {
            foreach (var child in children) node.AddChild(child);
            return node;
        }
        List<Status> Ticks(Node node, int n) => Enumerable.Range(0, n).Select(_ => node.Process()).ToList();

        Assert.Equal(Status.Success, new Leaf(new Condition(() => true)).Process());
        Assert.Equal(Status.Failure, new Leaf(new Condition(() => false)).Process());

        var sequence = With(new Sequence(), Leaf("a", Status.Success), Leaf("b", Status.Success, Status.Failure));
        // Trace: a succeeds (Running), b succeeds (Success), the next tick runs no child and
        // reports Success, a (Running), b fails (Failure), a again (Running).
        Assert.Equal(new[] { Status.Running, Status.Success, Status.Success, Status.Running, Status.Failure, Status.Running }, Ticks(sequence, 6));
        Assert.Equal("a b a b a", string.Join(" ", log));

        log.Clear();
        var selector = With(new Selector(), Leaf("a", Status.Failure), Leaf("b", Status.Running, Status.Success, Status.Failure));
        // Trace: a fails and b runs (Running), b runs (Running), b succeeds (Success), a fails
        // (Running), b fails (Running), then Failure with no child run, then a again.
        Assert.Equal(new[] { Status.Running, Status.Running, Status.Success, Status.Running, Status.Running, Status.Failure, Status.Running },
            Ticks(selector, 7));
        Assert.Equal("a b b a b a", string.Join(" ", log));

        log.Clear();
        var parallel = With(new Parallel(), Leaf("a", Status.Failure), Leaf("b", Status.Running));
        // Parallel runs both children every tick and reports Success even though a fails and b is
        // still running.
        Assert.Equal(new[] { Status.Success, Status.Success }, Ticks(parallel, 2));
        Assert.Equal("a b a b", string.Join(" ", log));

        log.Clear();
        var tree = With(new BehaviourTree(), Leaf("a", Status.Success), Leaf("b", Status.Running, Status.Success, Status.Running));
        // When a child succeeds, the tree goes on to the next one in the same tick. Tick 1 runs a
        // then b, tick 2 only b, tick 3 a and b again.
        Assert.Equal(new[] { Status.Running, Status.Success, Status.Running }, Ticks(tree, 3));
        Assert.Equal("a b b a b", string.Join(" ", log));
    }

    [Fact]
    public void DamageFollowsPartsDeathBossAndSettingRules()
    {
        GameAssets.Load();
        M1 m1 = null;
        M2 m2 = null;
        M5 m5 = null;
        StandIn.RegisterScene("Rules", Build.Scene(() =>
        {
            m1 = Monsters.Monster<M1>(0);
            m2 = Monsters.Monster<M2>(5);
            m5 = Monsters.Monster<M5, M5AnimEvents>(10, "bounds", new GameObject[0]);
        }));
        StandIn.LoadScene("Rules");
        MonsterBodyPart Part(MonsterBase m, string name) => m.transform.Find(name).GetComponent<MonsterBodyPart>();
        var bossHp = new List<float>();
        var finished = new List<MonsterBase>();
        Action<float> onDamage = bossHp.Add;
        Action<MonsterBase> onFinish = finished.Add;
        Events.onBossTakeDamage += onDamage;
        Events.onBossFightFinish += onFinish;

        // A hit sets FoundPlayer on M1.
        Part(m1, "head").TakeDamage(DamageType.Gun, 10);
        Assert.Equal(30, m1.HP);
        Assert.True(m1.flags.Has(Flags.FoundPlayer));
        // With 1 as the third argument, the hit also staggers M1.
        Part(m1, "body").TakeDamage(DamageType.Gun, 10, 1);
        Assert.Equal(20, m1.HP);
        Assert.True(m1.flags.Has(Flags.Injured));
        // With true as the fourth argument, 100 damage kills M1, which plays dead0 and not the
        // explosion.
        Part(m1, "body").TakeDamage(DamageType.Gun, 100, 1, true);
        Assert.Equal(0, m1.HP);
        Assert.True(m1.flags.Is(Flags.Dead));
        Assert.False(Part(m1, "body").gameObject.activeSelf);
        Assert.True(Played(m1, "dead0") && !Played(m1, "explode"));
        // Damage after death leaves the flags at exactly Dead.
        m1.TakeDamageFromPart(MonsterBodyPart.PartType.Head, DamageType.Gun, 5, 1, false);
        Assert.True(m1.flags.Is(Flags.Dead));

        // M2, hit with true as the last argument, explodes rather than playing dead1.
        Part(m2, "head").TakeDamage(DamageType.Gun, 100, 0, true);
        Assert.True(m2.flags.Is(Flags.Dead));
        Assert.True(Played(m2, "explode") && !Played(m2, "dead1"));

        Part(m5, "body").TakeDamage(DamageType.Gun, 30, 1);
        // The boss is not staggered by the body hit.
        Assert.False(m5.flags.Has(Flags.Injured));
        Part(m5, "head").TakeDamage(DamageType.Gun, 200);
        // The handlers come off before the asserts, so a failing assert leaves none on the shared
        // events.
        Events.onBossTakeDamage -= onDamage;
        Events.onBossFightFinish -= onFinish;
        // Boss damage reports the share of HP left: 300 − 30 = 270, and 270/300 = 0.9. The killing
        // hit then reports 0.
        Assert.Equal(new[] { 0.9f, 0f }, bossHp);
        Assert.Equal(new MonsterBase[] { m5 }, finished);
        Assert.True(Played(m5, "dead1"));
    }

    private static bool Played(Component owner, string sound)
    {
        var library = owner.GetComponent<AudioLibrary>();
        return ((Dictionary<string, AudioSource>)Build.Get(library, "sources")).ContainsKey(sound);
    }
}
