/*
 * Holds the live ammo and bolt state of one gun, measured against the limits in its GunSO's
 * bulletInfo. Firing, reloading, refilling and taking ammo from another handler of the same GunSO
 * all edit this handler's own bulletInfo, and GetWeaponData copies that state into a WeaponData.
 */
using UnityEngine;
using UnityEngine.Pool;
using Spine.Unity;
using Color = UnityEngine.Color;

public class WeaponHandler
{
    public GunSO so;
    public bool needPullBolt;
    public BulletInfo bulletInfo;
    
    // property

    public int CurrentReserve => bulletInfo.reserve;
    public int CurrentClip => bulletInfo.clip;

    public int MaxReserve => so.bulletInfo.reserve;
    public int MaxClip => so.bulletInfo.clip;

    public GunSO.WeaponLevel WeaponLevel => so.weaponLevel;

    // method

    public WeaponHandler(GunSO gun, BulletInfo bulletInfo, bool needPullBolt)
    {
        this.so = gun;
        this.bulletInfo = bulletInfo;
        this.needPullBolt = needPullBolt;
    }

    /// <summary>
    /// The clip never goes below zero: 2 rounds with count 3 leaves 0. needPullBolt is set only
    /// here, and only when the GunSO requires it.
    /// </summary>
    public void ShootBullet(int count = 1)
    {
        bulletInfo.clip -= count;
        bulletInfo.clip = Mathf.Max(bulletInfo.clip, 0);
        if(so.needPullBolt) needPullBolt = true;
    }

    /// <summary>
    /// Example: limits 30/90 with 10/50 loaded gives 20 + 40 = 60.
    /// </summary>
    public int GetBulletAmountToFull()
    {
        int toClipFull = so.bulletInfo.clip - bulletInfo.clip;
        int toReserveFull = so.bulletInfo.reserve - bulletInfo.reserve;

        return toClipFull + toReserveFull;
    }

    public void ClipReturn()
    {
        bulletInfo.reserve += bulletInfo.clip;
        bulletInfo.clip = 0;
    }

    public void Reload()
    {
        // The clip is replaced, not topped up. With a limit of 30 and 5/100 loaded, ClipReturn
        // gives 0/105, then Reload gives 30/75.
        int avaliableReserve = Mathf.Min(bulletInfo.reserve, so.bulletInfo.clip);
        bulletInfo.clip = avaliableReserve;
        bulletInfo.reserve -= avaliableReserve;
    }

    public bool CanReload()
    {
        // False if the gun can't reload, the clip is full, or the reserve is empty.
        return so.canReload && bulletInfo.clip != so.bulletInfo.clip && bulletInfo.reserve != 0;
    }

    public override string ToString()
    {
        return $"{so.gunType.ToString()}_clip : " + $"{bulletInfo.clip}" + "reserve : " + $"{bulletInfo.reserve}";
    }

    public void GetBulletFromSameTypeGun(WeaponHandler handler)
    {
        // Needs the same GunSO instance. Example: a limit total of 120, an own total of 100 and an
        // other reserve of 50 moves 20.
        if (handler.so != so) return;

        // getable is taken from the other handler's reserve only and added to this handler's
        // reserve.
        int sameBulletToGet = (so.bulletInfo.Total()) - bulletInfo.Total();
        int getable = Mathf.Min(handler.bulletInfo.reserve, sameBulletToGet);
        

        handler.bulletInfo.reserve -= getable;
        bulletInfo.reserve += getable;
    }

    public bool IsSameType(WeaponHandler handler)
    {
        return this.so == handler.so;
    }

    public WeaponData GetWeaponData()
    {
        return new WeaponData()
        {
            uniqueType = so.uniqueType,
            bulletInfo = bulletInfo,
            needPullBolt = needPullBolt,
        };
    }
}
