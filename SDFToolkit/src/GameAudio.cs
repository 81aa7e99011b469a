using UnityEngine;

/// <summary>
/// Singleton for the game-wide sounds (buttons, inventory, item display, PC, zoom) and the three
/// volumes, which it applies through the master mixer.
/// </summary>
public class GameAudio : MonoBehaviour
{
    public static GameAudio Instance { get; private set; }

    [SerializeField] private GameUI ui;
    [SerializeField] private AudioLibrary library;

    public const string MasterVolumeName = "MasterVolume";
    public const string SFXVolumeName = "SFXVolume";
    public const string MusicVolumeName = "MusicVolume";

    private void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Starts with the volumes stored in GameConfig.
    /// </summary>
    private void Start()
    {
        SetVolume(GameConfig.masterVolume, GameConfig.sfxVolume, GameConfig.musicVolume);
    }

    public void Play(string name)
    {
        library.Play(name);
    }

    /// <summary>
    /// Volumes run from 0 to 1; -1 leaves that volume unchanged. The mixer takes decibels, so 1
    /// is 0 dB and 0 is -80 dB.
    /// </summary>
    public void SetVolume(float masterVolume = -1, float sfxVolume = -1, float musicVolume = -1)
    {
        if (masterVolume != -1) ui.masterMixer.SetFloat(MasterVolumeName, ToDecibel(masterVolume));
        if (sfxVolume != -1) ui.masterMixer.SetFloat(SFXVolumeName, ToDecibel(sfxVolume));
        if (musicVolume != -1) ui.masterMixer.SetFloat(MusicVolumeName, ToDecibel(musicVolume));
    }

    private static float ToDecibel(float volume)
    {
        return Mathf.Log10(Mathf.Max(volume, 0.0001f)) * 20;
    }
}
