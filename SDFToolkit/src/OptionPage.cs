/*
 * Settings page that copies GameConfig into its sliders, toggles and dropdowns on each enable and
 * applies most changes live through listeners added in Start. Closing the page writes every
 * control back to GameConfig and saves to disk once. Volume sliders update GameAudio right away,
 * while fullscreen, resolution and language go straight to Screen and the localization system. The
 * first resolution entry is a localized default label, relabelled whenever the language-changed
 * event fires.
 */
using System.Collections;
using System.Collections.Generic;

using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Localization;
using UnityEngine.Localization.Settings;
using UnityEngine.Localization.Tables;

using UnityEngine.UI;


public class OptionPage : UIPage {
    [SerializeField]
    private Saves saves;

    [SerializeField]
    private Engine engine;

    [SerializeField]
    private GameAudio audio;

    [SerializeField]
    private Button returnBtn;

    [SerializeField]
    private Slider masterSlider;

    [SerializeField]
    private Slider sfxSlider;

    [SerializeField]
    private Slider musicSlider;

    [SerializeField]
    private Toggle fullScreenToggle;

    [SerializeField]
    private Toggle disableExecuteAnimationToggle;

    [SerializeField]
    private TMP_Dropdown resolutionDropdown;

    [SerializeField]
    private TMP_Dropdown languageDropDown;

    #region -- Unity核心函数 --
    #region Register/Unregister Functions

    /// <summary>
    /// The subscription is made before syncing. On the first enable, OnEnable runs before Start, so
    /// the controls are filled before any listener exists; on later enables, these assignments can
    /// fire the listeners when a value differs.
    /// </summary>
    private void OnEnable() {
        Events.onLanguageChanged += OnLanguageChanged;

        SyncGameConfig();
    }

    private void OnDisable() {
        Events.onLanguageChanged -= OnLanguageChanged;
    }

    #endregion


    #endregion end region

    #region -- GameConfig 管理 --

    private void SyncGameConfig() {
        // The dropdown index is cast to and from Language, so the dropdown order must match the
        // enum order.
        languageDropDown.value = (int)GameConfig.language;
        masterSlider.value = GameConfig.masterVolume;
        sfxSlider.value = GameConfig.sfxVolume;
        musicSlider.value = GameConfig.musicVolume;
        fullScreenToggle.isOn = GameConfig.fullscreen;
        disableExecuteAnimationToggle.isOn = GameConfig.disableExecuteAnimation;

        // Resolution is applied a frame later and without notification, so its listener does not
        // call Screen.SetResolution.
        StartCoroutine(SetResolutionValueWithoutNotify((int)GameConfig.resolutionFlag));
    }

    /// <summary>
    /// 同步保存数据
    /// </summary>
    private void ChangeGameConfig() {
        // Reads every control back, including values the listeners already wrote, then saves once.
        GameConfig.language = (Language)languageDropDown.value;
        GameConfig.masterVolume = masterSlider.value;
        GameConfig.sfxVolume = sfxSlider.value;
        GameConfig.musicVolume = musicSlider.value;
        GameConfig.fullscreen = fullScreenToggle.isOn;
        GameConfig.resolutionFlag = (ResolutionFlag)resolutionDropdown.value;
        GameConfig.disableExecuteAnimation = disableExecuteAnimationToggle.isOn;
        GameConfig.SaveToDisk();
    }

    private void Start() {
        #region 音频

        returnBtn.onClick.AddListener(() => {
            audio.Play("button");

            Close();
        });

        // Volumes change live, but they reach GameConfig and disk only through ChangeGameConfig on
        // Close.
        masterSlider.onValueChanged.AddListener((volume) => {
            audio.SetVolume(masterVolume: volume);
        });

        sfxSlider.onValueChanged.AddListener((volume) => {
            audio.SetVolume(sfxVolume: volume);
        });

        musicSlider.onValueChanged.AddListener((volume) => {
            audio.SetVolume(musicVolume: volume);
        });

        #endregion end audio

        #region 视频

        fullScreenToggle.onValueChanged.AddListener((value) => {
            audio.Play("button");

            // Applied to the screen at once; the disk write still waits for Close.
            Screen.fullScreen = value;
            GameConfig.fullscreen = value;
        });

        disableExecuteAnimationToggle.onValueChanged.AddListener((value) => {
            audio.Play("button");

            GameConfig.disableExecuteAnimation = value;
        });

        // Index 0 is the display's native size, followed by four fixed sizes. The listener indexes
        // this array while the labels come from Values.resolutions, so both lists must line up in
        // order and length.
        var resolutions = new Resolution[] {
            new Resolution(){ width = Display.main.systemWidth,height = Display.main.systemHeight },
            new Resolution() { width = 3840, height = 2160 },
            new Resolution() { width = 2560, height = 1440 },
            new Resolution() { width = 1920, height = 1080 },
            new Resolution() { width = 1280, height = 720 },
        };

        resolutionDropdown.ClearOptions();

        List<TMP_Dropdown.OptionData> options = new List<TMP_Dropdown.OptionData>();
        for (int i = 0; i < Values.resolutions.Length; i++) {
            Resolution item = Values.resolutions[i];
            string str;
            // The first entry shows the localized default label instead of a size.
            if (i == 0) {
                str = resolutionDefaultString.GetLocalizedString();
            } else {
                str = string.Format("{0} x {1}", item.width, item.height);
            }

            TMP_Dropdown.OptionData newData = new TMP_Dropdown.OptionData() {
                text = str
            };
            options.Add(newData);
        }
        resolutionDropdown.AddOptions(options);

        resolutionDropdown.onValueChanged.AddListener((index) => {
            Resolution resolution = resolutions[index];

            audio.Play("button");

            // Keeps the current fullscreen mode; the chosen index is stored in GameConfig only on
            // Close.
            Screen.SetResolution(resolution.width, resolution.height, Screen.fullScreen);
        });

        #endregion end 视频

        #region 游戏
        languageDropDown.onValueChanged.AddListener((index) => {
            audio.Play("button");

            GameConfig.language = (Language)index;

            // The same index serves as the Language value and as the position in
            // AvailableLocales.Locales, so the locale order must match the dropdown.
            LocalizationSettings.SelectedLocale = LocalizationSettings.AvailableLocales.Locales[index];
        });

        #endregion end 游戏
    }

    private void OnLanguageChanged(Language language) {
        // Only the first option depends on the language; RefreshShownValue updates the caption in
        // case that option is selected.
        string defaultStr = resolutionDefaultString.GetLocalizedString();
        resolutionDropdown.options[0].text = defaultStr;
        resolutionDropdown.RefreshShownValue();
    }

    #endregion

    #region -- 当回退时将改变的配置保存到硬盘 --
    /// <summary>
    /// 关闭UI时触发保存
    /// </summary>
    public override Tween Close(float time = -1.0f, System.Action finishCallback = null, bool removeRecord = true) {
        // Settings are saved before the base close starts its tween.
        ChangeGameConfig();

        return base.Close(time, finishCallback, removeRecord);
    }
    #endregion

    #region -- Localization --
    /// <summary>
    /// Label for the first resolution entry, from the UI Text table.
    /// </summary>
    private LocalizedString resolutionDefaultString = new LocalizedString("UI Text", "UI_DEFAULT");
    #endregion

    /// <summary>
    /// Selects the dropdown and waits until the end of the frame before setting the value without
    /// notification, so the resolution is not reapplied.
    /// </summary>
    private IEnumerator SetResolutionValueWithoutNotify(int newValue) {
        resolutionDropdown.Select();
        yield return new WaitForEndOfFrame();

        resolutionDropdown.SetValueWithoutNotify(newValue);
        resolutionDropdown.RefreshShownValue();
    }
}
