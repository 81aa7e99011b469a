/*
 * Drives the first map through input scripts and checks movement, weapons, items, death, the
 * camera and the HUD. Each test first calls Play, which either starts a new game or, for any hp
 * other than 10, writes a save with that hp and continues it. The steps then pass key, hold, aim
 * and wait strings to Do and read state back through P, X, StandIn lookups and Build.Get on
 * private fields.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The player's jobs in the first map, reached by a new game (or a save of it).
/// </summary>
public class PlayerTests : GameTest
{
    /// <summary>
    /// Looked up again on every read, so it follows whatever M1 the current scene holds.
    /// </summary>
    private static M1 Monster => StandIn.FindComponent<M1>();

    /// <summary>
    /// 10 counts as the new-game hp: only another value writes a save, and only then is the game
    /// continued instead of started new.
    /// </summary>
    private void Play(float hp = 10)
    {
        if (hp != 10) WriteSave(data => data.mapDatas[0].hp = hp);
        ToMainMenu();
        EnterGame(newGame: hp == 10);
    }

    /// <summary>
    /// Passing true counts inactive children too; First throws if no text of that name exists.
    /// </summary>
    private static string Text(Component root, string name)
    {
        return root.GetComponentsInChildren<TMP_Text>(true).First(t => t.name == name).text;
    }

    [Fact]
    public void RunsTowardTheMouseAndBacksUpSlowerAway()
    {
        Play();
        // Moving toward the aim side covers about 3 units in one second, facing right.
        Do("aim 5 1", "hold D 1", "wait 1");
        Assert.Equal(3, X, 0.3);
        Assert.Equal(1, P.faceDir);

        // With the aim behind, the same D key backs up, and the player ends near 4, only about 1
        // unit past the 3 reached before.
        Do("aim -5 1", "wait 0.1", "hold D 0.5", "wait 0.3");
        Assert.Equal(-1, P.faceDir);
        Assert.True(P.actionFlag.Has(ActionFlag.IsBacking));
        Do("wait 0.3");
        Assert.Equal(4, X, 0.3);
    }

    [Fact]
    public void JumpsAndFallingIntoThePitHurts()
    {
        Play(hp: 100);
        Do("key Space", "wait 0.1");
        Assert.True(P.transform.position.y > 0.3f);
        Do("wait 0.5");
        Assert.Equal(0, P.transform.position.y, 0.01);
        Assert.Equal(100, P.HP);

        // The hp is read at -15.5, before the walk to -17 starts the fall.
        WalkTo(-15.5f, 0.3f);
        float hp = P.HP;
        WalkTo(-17, 0.3f);
        // Waits up to 5 seconds for the player to drop below -5.9.
        RunUntil(() => P.transform.position.y < -5.9f, 5);
        Do("wait 0.3");
        // Six units of fall on a 3 to 8 scale takes 60 of the 100 hp.
        Assert.Equal(hp - 60, P.HP, 0.5);
    }

    [Fact]
    public void RollCostsEnergyMovesAndCannotBeHurt()
    {
        Play();
        Do("key LeftShift", "wait 0.05");
        Assert.True(P.actionFlag.Has(ActionFlag.Roll));
        Assert.True(P.IsUndamageable());
        // From a full energy of 1, a roll at the default 1/3 cost would leave about 0.667, which
        // is under this bound.
        Assert.True(P.Energy < 0.7f);
        // A jump pressed early in the roll runs out before the roll ends.
        Do("key Space");
        // RunUntil gives false once its 0.5 second limit passes, so the jump never lifts the
        // player.
        Assert.False(RunUntil(() => P.transform.position.y > 0.1f, 0.5f));
        Assert.False(P.actionFlag.Has(ActionFlag.Roll));
        // The roll alone carries the player about 2 units.
        Assert.Equal(2, X, 0.1);
    }

    [Fact]
    public void AimingShowsTheCrosshairAndZoomsOut()
    {
        Play();
        var cam = Engine.gameCamera.cam;
        float size = cam.orthographicSize;
        // The aim button is held for 1 second; the check at 0.5 sees aiming still on, and after
        // 0.6 more the hold has ended.
        Do("aim 4 1.5", "hold Mouse1 1", "wait 0.5");

        Assert.True(P.IsAiming());
        var crosshair = StandIn.FindComponent<Crosshair>();
        Assert.Equal("aimingCrosshair", ((Image)Build.Get(crosshair, "defaultImage")).sprite.name);
        Assert.True(cam.orthographicSize > size);
        Do("wait 0.6");
        Assert.False(P.IsAiming());
    }

    [Fact]
    public void ShootingSpendsAmmoHitsTheMonsterAndReloadsAnEmptyClip()
    {
        Play();
        WalkTo(8.5f, 0.3f);
        // Aim is held before the click, so Mouse0 fires a shot; the melee test clicks without
        // aiming.
        Do("aim 13 1", "hold Mouse1 5", "wait 0.4", "key Mouse0", "wait 0.1");

        // One shot from the full 12 leaves 11.
        Assert.Equal(11, P.currentWeapon.bulletInfo.clip);
        Assert.True(Monster.HP < Monster.so.maxHp);
        // Each shot leaves a stretched tracer and a bullet object, and it pushes the crosshair's
        // recoil upward.
        Assert.Contains(StandIn.AllObjects(), go => go.GetComponent<BulletTracer>() != null && go.transform.localScale.x > 1);
        Assert.Contains(StandIn.AllObjects(), go => go.GetComponent<Bullet>() != null);
        Assert.True(((Vector2)Build.Get(StandIn.FindComponent<Crosshair>(), "recoilBuffer")).y > 0);

        // With the clip emptied by hand, the next click starts a reload instead of a shot.
        P.currentWeapon.bulletInfo.clip = 0;
        Do("wait 0.4", "key Mouse0", "wait 0.1");
        Assert.True(P.actionFlag.Has(ActionFlag.Reload));
        Do("wait 1.2");
        Assert.Equal(12, P.currentWeapon.bulletInfo.clip);
    }

    [Fact]
    public void ReloadRefillsTheClipFromReserve()
    {
        Play();
        // Two shots take the clip from 12 to 10.
        Do("hold Mouse1 2", "wait 0.4", "key Mouse0", "wait 0.4", "key Mouse0", "wait 0.4");
        Assert.Equal(10, P.currentWeapon.bulletInfo.clip);

        Do("key R", "wait 1.2");
        Assert.Equal(12, P.currentWeapon.bulletInfo.clip);
        // The reload takes the 2 missing rounds from the 180 reserve, leaving 178.
        Assert.Equal(178, P.currentWeapon.bulletInfo.reserve);
    }

    [Fact]
    public void BoltGunPullsItsBoltBeforeTheNextShotAndWeaponsSwitch()
    {
        Play();
        WalkTo(4.7f, 0.3f);
        // E picks up the gun near 4.7, and Alpha2 selects the second slot.
        Do("key E", "wait 0.3", "key Alpha2", "wait 0.6");
        Assert.Equal(GunSO.GunType.Kar100k, P.currentWeapon.so.gunType);

        Do("hold Mouse1 4", "wait 0.4", "key Mouse0", "wait 0.7");
        Assert.Equal(4, P.currentWeapon.bulletInfo.clip);
        Assert.True(P.currentWeapon.needPullBolt);
        // With the bolt not yet pulled, a click pulls it instead of firing, so the clip stays at
        // 4.
        Do("key Mouse0", "wait 0.1");
        Assert.Equal(4, P.currentWeapon.bulletInfo.clip);
        Assert.True(P.actionFlag.Has(ActionFlag.PullBolt));
        Do("wait 0.8");
        Assert.False(P.currentWeapon.needPullBolt);
        Do("key Mouse0", "wait 0.1");
        Assert.Equal(3, P.currentWeapon.bulletInfo.clip);

        // The 4 second wait lets the earlier aim hold end before Alpha1 switches back.
        Do("wait 4", "key Alpha1", "wait 0.6");
        Assert.Equal(GunSO.GunType.Pistol, P.currentWeapon.so.gunType);
    }

    [Fact]
    public void MeleeHurtsTheMonsterInReachAndCostsEnergy()
    {
        Play();
        WalkTo(9, 0.3f);
        // Waits up to 10 seconds for Monster to come within 1.2 units, then clicks without aiming.
        RunUntil(() => Monster.DstToPlayer() < 1.2f, 10);
        float hp = Monster.HP;
        Do("key Mouse0", "wait 0.5");

        // A melee hit takes exactly combatDamage from the setting.
        Assert.Equal(hp - P.playerSetting.combatDamage, Monster.HP);
        Assert.True(P.Energy < 1);
    }

    [Fact]
    public void InjectionHealsWithAMedicineAndBodyFluidMakesMedicine()
    {
        Play();
        // One injection takes the new-game 10 hp to 20 and uses one of the 3 medicines; within 10
        // seconds the count is back at 3.
        Do("key F", "wait 1.2");
        Assert.Equal(20, P.HP);
        Assert.Equal(2, P.inventory.medicineCount);

        Do("wait 10");
        Assert.Equal(3, P.inventory.medicineCount);
    }

    [Fact]
    public void FlashlightTurnsOnAndOff()
    {
        Play();
        var flashlight = StandIn.FindComponent<Flashlight>();
        // The light's object is switched on and off, so activeSelf follows the flashlight's state.
        var light = (Light)Build.Get(flashlight, "light");
        Assert.False(light.gameObject.activeSelf);
        Do("key T", "wait 0.6");
        Assert.True(flashlight.IsTurnOn() && light.gameObject.activeSelf);
        Do("key T", "wait 0.3");
        Assert.False(flashlight.IsTurnOn() || light.gameObject.activeSelf);
    }

    [Fact]
    public void PickingUpAGunOfTheSameSlotDropsTheOldOneWhichTheSaveKeeps()
    {
        Play();
        var first = P.currentWeapon;
        WalkTo(3, 0.3f);
        Do("key E", "wait 0.3");
        Assert.NotSame(first, P.currentWeapon);
        // Instantiate adds "(Clone)" to the name, which tells the dropped gun apart from guns
        // placed in the scene; Single fails unless there is exactly one.
        var dropped = StandIn.AllObjects().Select(go => go.GetComponent<WorldWeapon>()).Single(w => w != null && w.name.EndsWith("(Clone)"));

        // SaveMap records the drop; reloading the scene must spawn it once, and saving again must
        // not add a second record.
        Saves.Instance.SaveMap();
        Assert.Single(ReadSave().mapDatas[0].drops);
        Engine.Instance.SwitchScene(SceneIndex.OriginalLab);
        RunUntil(() => GameState.Is(GameState.GamePlay), 15);
        Do("wait 0.2");
        Assert.Single(StandIn.AllObjects(), go => go.GetComponent<WorldWeapon>() != null && go.name.EndsWith("(Clone)"));
        Saves.Instance.SaveMap();
        Assert.Single(ReadSave().mapDatas[0].drops);
    }

    [Fact]
    public void SupplyBoxRefillsTheAmmoEvenAfterAGunPickup()
    {
        Play();
        WalkTo(3, 0.3f);
        Do("key E", "wait 0.3");
        // Total is clip plus reserve, read right after the pickup as the full amount.
        int full = P.currentWeapon.bulletInfo.Total();
        Do("hold Mouse1 1", "wait 0.4", "key Mouse0", "wait 0.8");
        Assert.Equal(full - 1, P.currentWeapon.bulletInfo.Total());
        WalkTo(7.5f, 0.3f);
        // The supply box at 7.5 brings the total back to that full value.
        Do("key E", "wait 0.2");
        Assert.Equal(full, P.currentWeapon.bulletInfo.Total());
    }

    [Fact]
    public void ValuablePickupGoesToTheInventoryTheDisplayAndTheSave()
    {
        Play();
        var pickup = StandIn.FindComponent<PlayerUI>().pickupDisplay;
        var panel = (RectTransform)Build.Get(pickup, "rectTransform");
        // The panel's resting position, recorded before any pickup.
        var rest = panel.anchoredPosition;
        WalkTo(-3.6f, 0.3f);
        Do("key E", "wait 0.3");

        Assert.Contains(P.inventory.itemList, v => v.name == "B5");
        Assert.True(IsOpen(Page<ItemDisplayPage>()));
        // The item is in the save at once, with no explicit save call.
        Assert.Equal(ItemUniqueType.B5, ReadSave().playerData.itemDatas.Single().uniqueType);
        Assert.Single(Page<InventoryPage>().GetComponentsInChildren<UI_ItemIcon>());

        // Hidden and shown again once its slide has run, the pickup panel still comes to rest there.
        Do("wait 1.2", "key E", "wait 2");
        pickup.gameObject.SetActive(false);
        pickup.gameObject.SetActive(true);
        // The second pickup at 3 plays the slide again after the disable and enable.
        WalkTo(3, 0.3f);
        Do("key E", "wait 0.5");
        Assert.Equal(rest, panel.anchoredPosition);
    }

    [Fact]
    public void DeathShowsTheKillCardAndRRestartsFromTheSave()
    {
        Play();
        WalkTo(10, 0.3f);
        // Standing at 10 lets Monster kill the player within 20 seconds.
        RunUntil(() => P.actionFlag.Has(ActionFlag.Dead), 20);
        var gameOver = Page<GameOverPage>();
        Assert.True(IsOpen(gameOver));
        Assert.True(GameState.Is(GameState.GameOver));

        // After a second, the first R shows the kill card, and the second R restarts.
        Do("wait 1", "key R", "wait 2");
        var card = gameOver.GetComponentsInChildren<Image>().First(i => i.name == "killcardImage");
        Assert.Equal("M1KillCard", card.sprite.name);
        Do("key R");
        RunUntil(() => GameState.Is(GameState.GamePlay), 15);
        // The restart loads the new-game save: 10 hp at x 0.
        Assert.Equal(10, P.HP);
        Assert.Equal(0, X, 0.1);
    }

    [Fact]
    public void CameraFollowsObeysAreasAndZoomsWithQ()
    {
        Play();
        var cam = Engine.gameCamera;
        WalkTo(5, 0.3f);
        Do("wait 0.5");
        // Outside the camera areas, the camera stays within 0.5 of the player.
        Assert.Equal(X, cam.transform.position.x, 0.5);

        Do("hold Q 1", "wait 0.5");
        // While Q is still held the size is 1.8; the extra wait lets the hold end.
        Assert.Equal(1.8f, cam.cam.orthographicSize, 0.05);
        Do("wait 1");

        WalkTo(-12, 0.3f);
        Do("wait 1");
        // Near -12 an area holds the camera at x -14 and size 3.
        Assert.Equal(-14, cam.transform.position.x, 0.1);
        Assert.Equal(3, cam.cam.orthographicSize, 0.05);
    }

    [Fact]
    public void HudShowsAmmoHpAndFlashes()
    {
        Play();
        var hud = StandIn.FindComponent<PlayerUI>();
        Do("hold Mouse1 1", "wait 0.4", "key Mouse0", "wait 0.1");
        // After one shot the HUD shows 11 in the clip and the new-game 3 medicines, and the second
        // weapon group is fully visible.
        Assert.Equal("11", Text(hud, "clipBulletCountText"));
        Assert.Equal("3", Text(hud, "medicineCountText"));
        Assert.Equal(1, ((CanvasGroup)Build.Get(hud, "secondWeaponGroup")).alpha);

        // 4 damage sets doHit and swaps the hp image's sprite.
        P.TakeDamage(DamageType.MonsterAttack, 4, out _, Monster.so);
        Assert.True(StandIn.FindComponent<ScreenEffect>().doHit);
        Assert.Equal("_0HpSprite", ((Image)Build.Get(hud, "playerHpImage")).sprite.name);
    }
}
