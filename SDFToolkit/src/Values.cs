/*
 * Shared tuning values: UI and text fade times, per-character text delay, gravity, audio defaults,
 * a list of selectable resolutions and the starting data for each weapon type.
 */
using UnityEngine;
using TMPro;

public static class Values
{
    public const float pageFadeInTime = 0.2f;
    public const float pageFadeOutTime = 0.2f;

    public const float killCardFadeInTime = 1.3f;

    public const float textFadeInTime = 2.5f;
    public const float textFadeOutTime = 0.5f;

    /// <summary>
    /// Every character currently gets the same delay, charWaitTime, whatever c is.
    /// </summary>
    public static float GetCharSpacingTime(char c) 
    {
        return charWaitTime;
    }

    /// <summary>
    /// This is the default delay of WorldTrigger.UsingFinishCallback before a trigger can show its
    /// icon again.
    /// </summary>
    public const float interactiveDelayTime = 1.5f;
    public static readonly float Gravity = -18f;
    public static float DefaultMasterVolume = 0.8f;
    public static float DefaultSfxVolume = 1;
    public static float DefaultMusicVolume = 1;
    
    public static Vector2 MinMaxVolumeDst = new Vector2(15, 0);
    
    public static float InteractiveIconFadeInSpeed = 8;
    public static float InteractiveIconFadeOutSpeed = 6;
    public static float KillCardFadeInTime = 2;

    public static float clickIconFadeTime = 1.25f;
    public static float charWaitTime = 0.04f;

    /// <summary>
    /// The first entry is read from the main display when the class initialises, so it holds the
    /// screen size at that moment. The other four are fixed 16:9 sizes.
    /// </summary>
    public static Resolution[] resolutions = new Resolution[] 
    {
        new Resolution { width = Display.main.systemWidth, height = Display.main.systemHeight},
        new Resolution { width = 3840, height = 2160 },
        new Resolution { width = 2560, height = 1440 },
        new Resolution { width = 1920, height = 1080 },
        new Resolution { width = 1280, height = 720 },
    };

    public static float elevatorMoveSpeed = 3f;

    /// <summary>
    /// Each weapon's data is created once, at class initialisation, and shared through these
    /// readonly fields.
    /// </summary>
    public static readonly WeaponData pistol = new WeaponData(ItemUniqueType.Weapon_Pistol, 12, 180, false);
    public static readonly WeaponData stg = new WeaponData(ItemUniqueType.Weapon_STG108, 30, 120, false);
    public static readonly WeaponData mg = new WeaponData(ItemUniqueType.weapon_MG106, 80, 80, false);
    public static readonly WeaponData mp = new WeaponData(ItemUniqueType.Weapon_MP104, 32, 192, false);
    public static readonly WeaponData sg = new WeaponData(ItemUniqueType.Weapon_SG99, 6, 36, false);
    public static readonly WeaponData lfg = new WeaponData(ItemUniqueType.Weapon_LFG, 10, 0, false);
} 
