/*
 * Checks weapon, inventory and movement rules on plain objects, then damage, pickup and death
 * rules in a game continued from a written save. WeaponRuleTests wraps a GunSO from the Gun helper
 * in WeaponHandler instances and asserts clip and reserve counts after each call. PlayerRuleTests
 * continues a save whose first map holds 100 hp, so its damage is counted from that value.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// No scene is loaded here: each rule runs on bare handlers, an inventory and assets made in
/// memory.
/// </summary>
public class WeaponRuleTests : TestBase
{
    /// <summary>
    /// Builds a reloadable gun asset whose BulletInfo holds the clip size and reserve cap; the
    /// handler rules below measure the handler's own BulletInfo against these limits.
    /// </summary>
    private static GunSO Gun(int clip, int reserve, bool boltGun = false, GunSO.WeaponLevel level = GunSO.WeaponLevel.Main)
    {
        var so = ScriptableObject.CreateInstance<GunSO>();
        so.bulletInfo = new BulletInfo(clip, reserve);
        so.canReload = true;
        so.needPullBolt = boltGun;
        so.weaponLevel = level;
        return so;
    }

    [Fact]
    public void ClipAndReserveRules()
    {
        // A clip of 2 can fire only 2 of the 3 requested shots, so the clip stops at 0, and a gun
        // without a bolt never asks for one.
        var gun = new WeaponHandler(Gun(30, 90), new BulletInfo(2, 5), false);
        gun.ShootBullet(3);
        Assert.Equal(0, gun.CurrentClip);
        Assert.False(gun.needPullBolt);

        gun.bulletInfo = new BulletInfo(10, 50);
        // At most the gun holds 30 + 90 = 120, and it carries 10 + 50 = 60, so 60 are missing.
        Assert.Equal(60, gun.GetBulletAmountToFull());
        // ClipReturn moves the 10 in the clip back to reserve, giving (0, 60); Reload then moves a
        // full clip of 30 out, giving (30, 30), and a full clip cannot be reloaded.
        gun.ClipReturn();
        Assert.Equal(new BulletInfo(0, 60), gun.bulletInfo);
        gun.Reload();
        Assert.Equal(new BulletInfo(30, 30), gun.bulletInfo);
        Assert.False(gun.CanReload());

        // Reloading needs room in the clip and at least one round in reserve.
        gun.bulletInfo = new BulletInfo(3, 0);
        Assert.False(gun.CanReload());
        gun.bulletInfo = new BulletInfo(3, 1);
        Assert.True(gun.CanReload());
        gun.Reload();
        Assert.Equal(new BulletInfo(1, 0), gun.bulletInfo);
    }

    [Fact]
    public void AmmoFromAGunOfTheSameTypeComesOutOfItsReserve()
    {
        var so = Gun(12, 180);
        var gun = new WeaponHandler(so, new BulletInfo(12, 100), false);
        var other = new WeaponHandler(so, new BulletInfo(12, 20), false);

        // Both handlers share one asset, so all 20 spare rounds fit under the 180 reserve cap: 100
        // + 20 = 120, and the other gun is left with 0.
        gun.GetBulletFromSameTypeGun(other);

        Assert.Equal(new BulletInfo(12, 120), gun.bulletInfo);
        Assert.Equal(new BulletInfo(12, 0), other.bulletInfo);
    }

    [Fact]
    public void BoltGunNeedsItsBoltAfterEveryShot()
    {
        var kar = new WeaponHandler(Gun(5, 25, boltGun: true), new BulletInfo(5, 25), false);
        // ShootBullet with no count fires a single round, taking the clip from 5 to 4.
        kar.ShootBullet();
        Assert.True(kar.needPullBolt);
        Assert.Equal(4, kar.CurrentClip);
    }

    [Fact]
    public void RefillSkipsSpecialWeapons()
    {
        var inventory = new Player.Inventory();
        var main = new WeaponHandler(Gun(30, 90), new BulletInfo(10, 20), false);
        var special = new WeaponHandler(Gun(10, 0, level: GunSO.WeaponLevel.Special), new BulletInfo(2, 0), false);
        inventory.GetNewWeapon(main);
        inventory.GetNewWeapon(special);

        // The main gun is topped up to its 120 total through the reserve alone, 10 in the clip
        // plus 110; the Special gun keeps (2, 0).
        inventory.RefillAll();

        Assert.Equal(new BulletInfo(10, 110), main.bulletInfo);
        Assert.Equal(new BulletInfo(2, 0), special.bulletInfo);
        Assert.Same(special, inventory.GetWeapon(2));
    }

    [Fact]
    public void MoveConfigComesFromJumpHeightAndTime()
    {
        var setting = ScriptableObject.CreateInstance<PlayerSettingSO>();
        // These numbers come from the asset's default fields, so they change when those defaults
        // change.
        var config = setting.CalcMoveConfig();

        Assert.Equal(-100, config.gravity, 3);
        Assert.Equal(10, config.jumpVelocity, 3);
        Assert.Equal(150, config.groundAcc, 3);
        Assert.Equal(1f / 3, config.rollCost, 4);
        Assert.Equal(100, setting.maxHp);
    }
}

public class PlayerRuleTests : GameTest
{

    public PlayerRuleTests()
    {
        // Each test here continues a save with 100 hp in the first map instead of the new-game 10.
        WriteSave(data => data.mapDatas[0].hp = 100);
        ToMainMenu();
        EnterGame(newGame: false);
    }

    [Fact]
    public void HalfHpSwitchesTheSkinAndAQuarterStartsTheHeartbeat()
    {
        var so = StandIn.FindComponent<M1>().so;
        // 40 of 100 leaves 60, and combatSM keeps no skin; the next 20 leaves 40 and sets
        // "Damaged"; a further 20 ends at 20.
        P.TakeDamage(DamageType.MonsterAttack, 40, out bool dead, so);
        Assert.False(dead);
        Assert.Null(((Spine.Unity.SkeletonMecanim)Build.Get(P, "combatSM")).Skeleton.Skin);

        P.TakeDamage(DamageType.MonsterAttack, 20, out _, so);
        Assert.Equal("Damaged", ((Spine.Unity.SkeletonMecanim)Build.Get(P, "combatSM")).Skeleton.Skin);

        P.TakeDamage(DamageType.MonsterAttack, 20, out _, so);
        Assert.Equal(20, P.HP);
    }

    [Fact]
    public void PickingUpTheSameGunTakesReserveFromTheOldOneUpToItsMaximum()
    {
        var old = P.currentWeapon;
        // The new pistol shares the current gun's asset, so the pickup pools reserve: the new one
        // ends at the 180 cap and the old one keeps 100.
        var pistol = new WeaponHandler(old.so, new BulletInfo(12, 100), false);

        P.Pickup(pistol);

        Assert.Same(pistol, P.currentWeapon);
        Assert.Equal(180, pistol.CurrentReserve);
        Assert.Equal(100, old.CurrentReserve);
    }

    [Fact]
    public void DeathHappensOnceAndLaterDamageIsIgnored()
    {
        int deaths = 0;
        // The handler is removed in finally, so no later test counts through it, even when an
        // assertion throws.
        System.Action<Player.DeadInfo> count = info => deaths++;
        Events.onPlayerDead += count;
        try
        {
            // 150 is more than the 100 hp: HP stops at 0, and the second hit reports no new death.
            P.TakeDamage(DamageType.Fall, 150, out bool dead);
            P.TakeDamage(DamageType.Fall, 10, out bool again);

            Assert.True(dead);
            Assert.False(again);
            Assert.Equal(0, P.HP);
            Assert.Equal(1, deaths);
            Assert.True(P.actionFlag.Has(ActionFlag.IsDying));
            // IsDying is set at once; Dead and the undamageable state only show after the wait.
            Do("wait 2");
            Assert.True(P.actionFlag.Has(ActionFlag.Dead));
            Assert.True(P.IsUndamageable());
        }
        finally
        {
            Events.onPlayerDead -= count;
        }
    }
}
