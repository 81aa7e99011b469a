/*
 * Gathers shared enums and small data structs used across the game: action, map and monster bit
 * flags, scene and map indexes, item, door, bullet, audio, dialog and trigger kinds, plus attack
 * and dialog data carried between systems.
 */
using System;
using UnityEngine;

/// <summary>
/// Each state is one bit, so several can be held at once: Aim | Shoot is 5, and (flags &amp;
/// ActionFlag.Dead) != 0 tests a single state.
/// </summary>
[Flags]
public enum ActionFlag
{
    None = 0,
    Aim = 1 << 0,
    SwitchWeapon = 1 << 1,
    Shoot = 1 << 2,
    Combat = 1 << 3,
    PullBolt = 1 << 4,
    Roll = 1 << 5,
    Reload = 1 << 6,
    Injection = 1 << 7,
    InInteractiveAnimation = 1 << 8,
    Dead = 1 << 9,
    Hide = 1 << 10,
    IsDying = 1 << 11,
    AutoMove = 1 << 12,
    Jumping = 1 << 13,
    IsBacking = 1 << 14,
    AutoMoveArrive = 1 << 15

}

/// <summary>
/// DefaultResolution is 0, and the named sizes run from 1 to 4, largest first.
/// </summary>
public enum ResolutionFlag
{
    DefaultResolution = 0,
    _2160p = 1,
    _1440p = 2,
    _1080p = 3,
    _720p = 4
}
/// <summary>
/// None is -1 and MonsterTest is 100, so these values cannot index a dense array directly.
/// </summary>
public enum SceneIndex
{
    None = -1,
    MainMenu = 0,
    OriginalLab = 1,
    Home = 2,
    EnergyStation = 3,
    DefensiveBase = 4,
    ExecuteRoom = 5,

    MonsterTest = 100,
    
}
/// <summary>
/// Splits most areas into two numbered entries, so values differ from SceneIndex: Home is 2 there
/// but Home0 is 5 here.
/// </summary>
public enum SingleSceneIndex
{
    None = -1,
    Engine = 0,
    MainMenu = 1,
    GamePlay = 2,
    OriginalLab0=3,
    OriginalLab1=4,
    Home0=5,
    Home1=6,
    EnergyStation0=7,
    EnergyStation1=8,
    DefensiveBase0=9,
    DefensiveBase1=10,
    ExecuteRoom = 11,

    MonsterTest = 100,
}

/// <summary>
/// Uses bit values but lacks the Flags attribute, so a combined value such as HasPlayed | Finished
/// prints as 3.
/// </summary>
public enum MapFlag
{
    None = 0,
    HasPlayed = 1,
    Finished = 1 << 1,
    BonfireTrigger = 1 << 2
}
public enum ItemType
{
    Gun,
    Bullet,
    Medicine,
    Valuables,
    MapUse
}

/// <summary>
/// Values follow declaration order from 0, so inserting an entry shifts every later value.
/// </summary>
public enum ItemUniqueType
{
    Weapon_Pistol,
    Weapon_STG108,
    Weapon_SG99,
    Weapon_MP104,
    Weapon_Kar100k,
    Weapon_LFG,
    weapon_MG106,

    DoorCard_A,
    DoorCard_B,
    DoorCard_AB,
    DoorCard_O,
    ID_Card01,
    ID_Card02,
    ID_Card03,

    Medicine0,

    B1,
    B2,
    B3,
    BatteryA,
    B4,
    B5,
}

public enum Language
{
    English,
    SimplifiedChinese,
    Japanese,
    TraditionalChinese
}

public struct DropWeaponData
{
    public WeaponData weaponData;
    public Vector2 position;
}

public enum MedicineType
{
    Test
}

/// <summary>
/// None is 0 and the rest are single bits, so IsBoss | CanExplode is 12.
/// </summary>
[Flags]
public enum MonsterSetting
{
    None ,
    CanNotBeSlowDown =1,
    MutiDeadWay =2,
    CanExplode = 4,
    IsBoss =8
}

public enum AttackType
{
    Static,
    Pounce
}
/// <summary>
/// Serializable so Unity can store it in serialized fields of components and assets.
/// </summary>
[System.Serializable]
public struct MonsterAttackInfo
{
    public Collider2D collider;
    public float damage;
    public float attackRadius;
    public float attackCd;
    public bool stopWhenAttack;
}
public struct AttackHandler
{
    public MonsterAttackSO so;
    public System.Collections.Generic.List<Collider2D> checkColliders;
}
[System.Serializable]
public struct MonsterAttackHandler
{
    public MonsterAttackSO so;
    public Collider2D[] colliders;
}
[System.Serializable]
public struct TalkerInfo
{
    public Sprite icon;
    public int cursor;
}

public struct DialogInfo
{
    public AudioClip clip;
    public string text;
}

public enum DialogResult
{
    Continue,
    Pause,
    Close
}

/// <summary>
/// Idle is -1, so the kill states number 0, 1 and 2.
/// </summary>
public enum CharacterState
{
    Idle = -1, 
    KilledByBodyShot,
    KilledByHeadShot,
    NpcDead
}
/// <summary>
/// None is -1 and maps number 0 to 3, one below their SceneIndex values.
/// </summary>
public enum MapIndex
{
    None = -1, 
    OriginalLab,
    Home,
    EnergyStation,
    DefensiveBase
}
public struct KillDisplayInfo 
{
    public Sprite killCard;
    public DamageType damageType;
}

/// <summary>
/// Values start at 0, so M1 is 0, M11 is 10 and T1 follows at 11.
/// </summary>
public enum CollectionType
{
     M1, M2, M3, M4, M5, M6, M7, M8, M9, M10, M11, M14, T1, T2, T3, T4
}

/// <summary>
/// None is -1, so M1 is 0 here and values match CollectionType only up to M6.
/// </summary>
public enum KillCardType
{
    None=-1,
    M1,
    M2,
    M3,
    M4,
    M5,
    M6,
    T1,
    T2,
}
public enum DoorType
{
    A,
    B,
    AB,
    O
}

/// <summary>
/// Adds None at 0, so each door value is one above DoorType: AutoDoorType.A is 1 while DoorType.A
/// is 0.
/// </summary>
public enum AutoDoorType
{
    None,
    A,
    B,
    AB,
    O
}
public enum BulletType
{
    ForPistol,
    ForRRifle,
    ForSSRifle,
    ForMg,
    ForMp
}

public enum MusicOrSFX
{
    Music,
    SFX
}

/// <summary>
/// Off is 0 and entries name rates rather than equal them: _60 is 2.
/// </summary>
public enum TargetFrameRate
{
    Off,
    _30,
    _60,
    _120,
    _144,
    _240
}

public enum AudioType
{
    NoOverlaps,
    Looping,
    OneShot
}
/// <summary>
/// Values are -1 and 1, so a direction can be multiplied straight into an x offset or scale.
/// </summary>
public enum FaceDir
{
    Left = -1,
    Right = 1
}
/// <summary>
/// Orders Valuables before Medicine, unlike ItemType, so casting ItemType.Medicine to this enum
/// gives Valuables.
/// </summary>
public enum ItemEntryType
{
    Gun,
    Bullet,
    Valuables,
    Medicine,
}

public enum TriggerType
{
    Portal,
    Switch,
    Talker,
    Elevator,
    Machine,
    Terminal,
    SupplyBox,
    Recording,
    Item
}
public enum MachineState
{
    Closed,
    Uping,
    Opened,
    Downing,
    Using
}
public enum NpcType
{
    Npc1,
    Npc2,
    Npc3,
    Npc2Radio,
    Npc3Radio
}
public enum ValuableType 
{ ID_Card,Files,Recording ,Special}
