/*
 * Gun item asset setting fire behavior, spread, damage, starting ammo, sounds and recoil tuning.
 * NewWeaponHandler builds a runtime handler from it.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "RRR Assets/Gun")]
public class GunSO : ItemSO
{
	public enum WeaponLevel
	{
		Seconary,
		Main,
		Special,
	}

	public enum GunType
	{
		Pistol,
		STG108,
		MG106,
		MP104,
		SG99,
		Kar100k,
		LFG
	}

	[Space(20f)]
	public WeaponLevel weaponLevel;

	public GunType gunType;
	public bool canRepeat;
	public bool canPenetrate;
	public bool canReload;
	public bool needPullBolt;
	public bool canScatter;
	public int scatterCount;
	public float scatterAngle;
	public float shootCD;

	public float damage;
	[Range(0f, 1f)] public float slowDownProbability;
	public BulletInfo bulletInfo;
	public AudioClip reloadClip;
	public AudioClip shootClip;
	public AudioClip pullBoltClip;

	//后座力相关
	public float perShotHeight = 2f; // 枪械单次射击上扬角
	public float recoilAmount = 3f; // 每一发子弹的后坐力增加量
	public float recoilRecoverySpeed = 1f; // 后坐力恢复速度
	public float maxRecoilAmount = 4f; // 最大后坐力累计量
	public float maxRandomOffsetRange = 0.15f; // 最大偏移角度（测值）

	public WeaponHandler NewWeaponHandler()
	{
		// bulletInfo is a struct, so the handler receives its own copy of the starting counts.
		return new WeaponHandler(this, bulletInfo, false);
	}
}

/// <summary>
/// Ammo split into loaded and spare rounds. Total adds them, so clip 8 and reserve 24 gives 32.
/// </summary>
[System.Serializable]
public struct BulletInfo
{
	public int clip;
	public int reserve;

	public BulletInfo(int clip, int reserve)
	{
		this.clip = clip;
		this.reserve = reserve;
	}

	public int Total() => clip + reserve;
}
