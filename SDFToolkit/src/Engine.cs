using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.Localization;

/// <summary>
/// Starts the game and switches between scene groups. Its statics give every scene the objects
/// that live longer than one scene: the player, the game camera and the persistent systems.
/// </summary>
public class Engine : MonoBehaviour
{
    public static Engine Instance { get; private set; }

    /// <summary>
    /// Set by Player.OnEnable.
    /// </summary>
    public static Player player { get; set; }

    /// <summary>
    /// Set by GameCameraOld.OnEnable.
    /// </summary>
    public static GameCameraOld gameCamera { get; set; }

    public static AudioListener Listener { get; set; }
    public static Saves Save => Saves.Instance;
    public static ExecuteRoomPage executeRoom => GameUI.Instance.executeRoomPage;

    [SerializeField] private SceneLoader sceneLoader;
    [SerializeField] private GameUI ui;

    public bool showLogo = true;
    public bool firstTimeEnterMainScene = true;

    /// <summary>
    /// The map a new game starts in.
    /// </summary>
    public MapIndex initScene = MapIndex.OriginalLab;

    public SceneIndex currentSceneIndex { get; private set; } = SceneIndex.None;

    private void Awake()
    {
        Instance = this;
    }

    private async void Start()
    {
        await SwitchScene(SceneIndex.MainMenu);
    }

    /// <summary>
    /// Closes every page, loads the scene group and sets the state of the new scene: GamePlay in
    /// a map, while the main menu sets its own. A restart reloads the group from the save without
    /// the entry display.
    /// </summary>
    public async Task SwitchScene(SceneIndex sceneIndex, bool isRestartGame = false)
    {
        ui.ResetAll();
        GameState.Set(GameState.LoadingScene);
        currentSceneIndex = sceneIndex;

        await sceneLoader.LoadScenes(sceneIndex, ui.loadingProgressPage, isRestartGame);

        if (sceneIndex.IsGameMap())
        {
            GameState.Set(GameState.GamePlay);
        }
        Events.onSwitchSceneFinish?.Invoke();
    }

    /// <summary>
    /// Enters the map the active save was left in; a MapIndex is one less than its SceneIndex.
    /// </summary>
    public void EnterCurrentGameData()
    {
        SwitchScene((SceneIndex)((int)Saves.Instance.activeGameData.leaveMapIndex + 1));
    }

    public void ReturnToHome()
    {
        SwitchScene(SceneIndex.Home);
    }

    /// <summary>
    /// The item's name in the current language from the "UI Text" table, or the key itself for
    /// items without translations.
    /// </summary>
    public string GetLocalizationText(ItemSO item)
    {
        if (!item.mutiLanguage)
        {
            return item.itemNameKey;
        }
        return new LocalizedString("UI Text", item.itemNameKey).GetLocalizedString();
    }
}
