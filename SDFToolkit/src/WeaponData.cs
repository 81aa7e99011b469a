/*
 * Value snapshot of a weapon: item type, bullet info and bolt state. One constructor builds it
 * from raw counts, the other copies a live WeaponHandler. GetWeaponHandler builds a new handler,
 * looking up the GunSO for the type through Saves.Instance.
 */
using UnityEngine;

public struct WeaponData
{
    public ItemUniqueType uniqueType;
    public BulletInfo bulletInfo;
    public bool needPullBolt;

    public WeaponData(ItemUniqueType type, int clip, int reserve, bool pullBolt)
    {
        uniqueType = type;

        bulletInfo = new BulletInfo(clip, reserve);
        needPullBolt = pullBolt;
    }

    public WeaponData(WeaponHandler handler)
    {
        uniqueType = handler.so.uniqueType;
        bulletInfo = handler.bulletInfo;
        needPullBolt = handler.needPullBolt;
    }

    public WeaponHandler GetWeaponHandler()
    {
        return new WeaponHandler(Saves.Instance.GetSO<GunSO>(uniqueType), bulletInfo, needPullBolt);
    }
}
