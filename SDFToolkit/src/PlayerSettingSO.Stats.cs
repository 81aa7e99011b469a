using UnityEngine;

/// <summary>
/// 角色基础设定数值的ScriptableObject
/// </summary>
public partial class PlayerSettingSO : ScriptableObject
{
    /// <summary>
    /// 完全恢复活力，不受弱化的时间
    /// </summary>
    public float energyFullTime = 3;

    /// <summary>
    /// 活力值恢复前进入瞄准的僵直时间，一段长延迟无法活力恢复
    /// </summary>
    public float energyStartUpTime = 0.5f;

    /// <summary>
    /// 港片玩家
    /// </summary>
    public bool hongkongActionMode = false;

    /// <summary>
    /// 体液恢复时间
    /// </summary>
    public float bodyFluidFullTime = 10;

    /// <summary>
    /// 体液最大值为0的缺陷下的体液回复时间
    /// </summary>
    public float bodyFluidFullTimeAnomaly = 30;
    public float combatDamage = 40;
    public float maxHp = 100;
}
