/*
 * Shared constants: Animator parameter hashes, audio names, key bindings and a shader property ID,
 * each computed once when the class is first used.
 */
using UnityEngine;

public class PAKeys
{
    /// <summary>
    /// Hashing each parameter name once lets animator calls take an int instead of hashing the
    /// string every time. Each name must match its Animator Controller parameter exactly, including
    /// spellings such as SwitchWeaponImmdiately.
    /// </summary>
    public static readonly int ANIM_SPEED = Animator.StringToHash("Speed");
    public static readonly int ANIM_ROLLING = Animator.StringToHash("Rolling");
    public static readonly int ANIM_IS_BACKING = Animator.StringToHash("IsBacking");
    public static readonly int ANIM_IS_GROUNDED = Animator.StringToHash("IsGrounded");

    public static readonly int anVelocityY = Animator.StringToHash("VelocityY");
    public static readonly int anReloading = Animator.StringToHash("Reloading");
    public static readonly int anAimWeight = Animator.StringToHash("AimWeight");
    public static readonly int anThrowing = Animator.StringToHash("Throwing");
    public static readonly int anInjecting0 = Animator.StringToHash("Injecting0");
    public static readonly int anInjecting1 = Animator.StringToHash("Injecting1");
    public static readonly int anCloseCombat = Animator.StringToHash("CloseCombat");
    public static readonly int anStopAim = Animator.StringToHash("StopAim");
    
    public static readonly int anShoot = Animator.StringToHash("Shoot");
    public static readonly int anShower = Animator.StringToHash("Shower");
    public static readonly int anEat = Animator.StringToHash("Eat");
    public static readonly int anChangeCloth = Animator.StringToHash("ChangeCloth");
    public static readonly int anToilet = Animator.StringToHash("Toilet");
    public static readonly int anSleep = Animator.StringToHash("Sleep");

    public static readonly int anSwitchWeapon = Animator.StringToHash("SwitchWeapon");
    public static readonly int anSwitchWeaponImmdiately = Animator.StringToHash("SwitchWeaponImmdiately");
    public static readonly int anWeaponIndex = Animator.StringToHash("WeaponIndex");
    public static readonly int anNeedPullBolt = Animator.StringToHash("NeedPullBolt");

    public static readonly int anInjured = Animator.StringToHash("Injured");
    public static readonly int anKilled = Animator.StringToHash("Killed");

    /// <summary>
    /// Unlike the fields above, these are plain strings, not hashes.
    /// </summary>
    public static readonly string adReloadPistol = "reloadPistol";
    public static readonly string adReloadSTG = "reloadSTG";
    public static readonly string adReloadMg = "reloadMg";
    public static readonly string adInjured = "injured";
    public static readonly string adInjection = "injection";

    /// <summary>
    /// Keyboard bindings for reload, injection and the three weapon slots, kept in one place so a
    /// rebinding changes only this line.
    /// </summary>
    public static readonly KeyCode keyReload = KeyCode.R;
    public static readonly KeyCode keyInjection = KeyCode.F;
    public static readonly KeyCode keyWeapon0 = KeyCode.Alpha1;
    public static readonly KeyCode keyWeapon1 = KeyCode.Alpha2;
    public static readonly KeyCode keyWeapon2 = KeyCode.Alpha3;

    /// <summary>
    /// Shader.PropertyToID gives the integer ID of the _Percent material property, which can be
    /// passed to material setters instead of the name.
    /// </summary>
    public static int shpropPercent = Shader.PropertyToID("_Percent");
}
