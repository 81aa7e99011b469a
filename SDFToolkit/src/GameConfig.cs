/*
 * Stores player settings in a small text file under Application.persistentDataPath. The static
 * constructor runs on first use of any member: it loads the file, writing defaults if none exists,
 * then applies fullscreen, frame rate and locale. SaveToDisk writes a header line followed by
 * label and value pairs, which puts every value on an even line index. Load reads values by those
 * fixed indexes, so the order in both methods must stay the same.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Localization.Settings;
using UnityEngine.SceneManagement;

/// <summary>
/// 需要保存到本地的Config
/// </summary>
public static class GameConfig
{
    public const string GameConfigName = "GameConfig";
    public const string GameConfigExtension = ".cfg";
    static string savePath;
    public static string SavePath
    {
        get
        {
            // The path is built once and reused.
            if (savePath == null)
            {
                savePath = System.IO.Path.Combine(Application.persistentDataPath, $"{GameConfigName}{GameConfigExtension}");
            }
            return savePath;
        }
    }

    public const int version = 0;

    #region 音频
    public static float masterVolume;
    public static float sfxVolume;
    public static float musicVolume;
    #endregion

    #region 游戏设置
    /// <summary>
    /// 上一次活跃的数据槽
    /// </summary>
    public static int prevActiveSlot;

    /// <summary>
    /// 禁用动作动画
    /// </summary>
    public static bool disableExecuteAnimation;

    public static ResolutionFlag resolutionFlag;
    #endregion

    #region 图形
    public static bool fullscreen;
    public static TargetFrameRate targetFrameRate;
    #endregion

    #region 地区
    public static Language language;
    #endregion

    private static void ApplyFullscreen()
    {
        Screen.fullScreen = fullscreen;
    }

    private static void ApplyLocalizationSetting()
    {
        // The Language enum value is used as an index into the available locales, so the enum's
        // order must match the locale list.
        LocalizationSettings.SelectedLocale = LocalizationSettings.AvailableLocales.Locales[((int)language)];
        // The handler forwards the stored language, not the new locale. Because this runs from the
        // static constructor, it is added once.
        LocalizationSettings.SelectedLocaleChanged += (locale) =>
        {
            Debug.Log("on language changed");
            Events.onLanguageChanged?.Invoke(language);
        };
    }

    private static void ApplyAudioSetting()
    {

    }

    private static void ApplyFrameRate()
    {
        switch (targetFrameRate)
        {
            case TargetFrameRate.Off:
                // -1 leaves the frame rate to the platform default.
                Application.targetFrameRate = -1; break;
            case TargetFrameRate._30:
                Application.targetFrameRate = 30; break;
            case TargetFrameRate._60:
                Application.targetFrameRate = 60; break;
            case TargetFrameRate._120:
                Application.targetFrameRate = 120; break;
            case TargetFrameRate._144:
                Application.targetFrameRate = 144; break;
            case TargetFrameRate._240:
                Application.targetFrameRate = 240; break;
            // Any other value leaves Application.targetFrameRate unchanged.
            default:
                break;
        }
    }

    static GameConfig()
    {
        // Loading must come first, because each Apply step reads the fields it fills.
        Load();
        ApplyFullscreen();
        ApplyFrameRate();
        ApplyLocalizationSetting();
    }

    public static void SaveToDisk()
    {
        var lines = new List<string>()
        {
            "GAME_CONFIG",
            "[MasterVolume]",
            $"{masterVolume}",
            "[SFXVolume]",
            $"{sfxVolume}",
            "[MusicVolume]",
            $"{musicVolume}",
            "[LastActiveSlot]",
            $"{prevActiveSlot}",
            "[DisableExecuteAnimation]",
            $"{disableExecuteAnimation}",
            "[Resolution]",
            $"{resolutionFlag}",
            "[Fullscreen]",
            $"{fullscreen}",
            "[TargetFrameRate]",
            $"{targetFrameRate}",
            "[Language]",
            $"{language}"
        };
        File.WriteAllLines(SavePath, lines);
    }


    /// <summary>
    /// 从本地读取存储的Config数据
    /// </summary>
    public static void Load()
    {
        Debug.Log("load game config");
        // A missing file gets defaults written straight away, so the next load reads it from disk.
        if (!File.Exists(SavePath))
        {
            Init();
            SaveToDisk();
            return;
        }
        var lines = File.ReadAllLines(SavePath);
        // Each value sits one line after its label, for example "[MasterVolume]" at index 1 and
        // its value at index 2. A short or malformed file makes these Parse calls throw.
        // float.Parse here and the interpolation in SaveToDisk both use the current culture.
        masterVolume = float.Parse(lines[2]);
        sfxVolume = float.Parse(lines[4]);
        musicVolume = float.Parse(lines[6]);
        prevActiveSlot = int.Parse(lines[8]);
        disableExecuteAnimation = bool.Parse(lines[10]);
        resolutionFlag = Enum.Parse<ResolutionFlag>(lines[12]);
        fullscreen = bool.Parse(lines[14]);
        targetFrameRate = Enum.Parse<TargetFrameRate>(lines[16]);
        language = Enum.Parse<Language>(lines[18]);
    }

    /// <summary>
    /// 如果本地config不存在，则初始化config的默认值
    /// </summary>
    static void Init()
    {
        // fullscreen is not set here, so on a first run it keeps its default of false.
        prevActiveSlot = -1;
        masterVolume = Values.DefaultMasterVolume;
        sfxVolume = Values.DefaultSfxVolume;
        musicVolume = Values.DefaultMusicVolume;
        disableExecuteAnimation = false;
        resolutionFlag = ResolutionFlag.DefaultResolution;
        targetFrameRate = TargetFrameRate._120;
        language = Language.English;
    }
}
