/*
 * Central UI controller, reached through Instance, that keeps a history stack of recorded pages.
 * The first recorded page switches the game to Option, and a later one closes the page beneath
 * while keeping its record. RemovePage pops the top and reopens the page below; when history
 * empties, it hides the dimming background and restores MainMenu, ExecuteRoom or GamePlay. Each
 * frame the open page gets UpdatePage; with none open, Escape and Tab open the menu, exit or
 * inventory page where the state allows. Taking damage closes every page.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

public class GameUI : MonoBehaviour
{
    [Space(20)]
    [SerializeField] private Engine engine;
    [SerializeField] private GameAudio audio;
    [SerializeField] private Saves saves;
    public AudioMixer masterMixer;
    [SerializeField] private RawImage bossHp;
    private Material bossHpMat;
    [Space(10)]
    [SerializeField] private CanvasGroup transparentBG;
    private bool ready = true;
    public UIPage[] pages;
    public ExecuteRoomPage executeRoomPage;
    public GameOverPage gameOverPage;
    public GameSaveSlotPage gameSaveSlotPage;
    public MenuPage menuPage;
    public OptionPage optionPage;
    public QuitToMenuPage quitToMenuPage;
    public InventoryPage inventoryPage;
    public ExitGamePage exitGamePage;
    public BlackScreenPage blackScreenPage;
	public DialogPage dialogPage;
    public ItemDisplayPage itemDisplayPage;
    public MessagePage messagePage;
    public BossPage bossPage;
    public LevelSelectPage levelSelectPage;
    public RadioPage radioPage;
    public LoadingProgressPage loadingProgressPage;
    public Image levelStartDisplayImage;
    public CanvasGroup levelStartDisplayGroup;
    
    public static GameUI Instance {get; private set;}
    private List<UIPage> history = new List<UIPage>();
    private List<UIPage> openedPages = new List<UIPage>();
    private UIPage currentPage;
    private Tween transparentTween;

    /// <summary>
    /// The group becomes clickable before the one-second fade-in starts.
    /// </summary>
    public async Task OpenSingleCanvasGroup(CanvasGroup group) {
        group.gameObject.SetActive(true);
        group.alpha = 0;
        group.blocksRaycasts = true;
        group.interactable = true;
        await group.DOFade(1, 1f).AsyncWaitForCompletion();
    }

    public async Task CloseSingleCanvasGroup(CanvasGroup group) {
        group.gameObject.SetActive(true);
        group.alpha = 1;

        // A float tween drives alpha here, and raycasts and interaction stay on until it
        // completes, so the group still catches clicks while fading out.
        Tween t = DOVirtual.Float(1, 0, 1f, a => {
            group.alpha = a;
        });
        t.onComplete += () => {
            group.blocksRaycasts = false;
            group.interactable = false;
        };

        await t.AsyncWaitForCompletion();
    }

    /// <summary>
    /// Shows the scene's entry image with a 1 s fade-in, a 2 s hold and a 1 s fade-out, about 4 s
    /// in total; with no image it returns at once.
    /// </summary>
    public async Task DisplaySceneEntry(SceneGroupSO sceneGroup) {
        if(sceneGroup.entryImage != null) {
            print("Level entry display");
            levelStartDisplayImage.sprite = sceneGroup.entryImage;
            await OpenSingleCanvasGroup(levelStartDisplayGroup);
            await Task.Delay(2000);
            await CloseSingleCanvasGroup(levelStartDisplayGroup);
        }
    }

    public bool CanClickButton() {
        return ready;
    }

    /// <summary>
    /// A page counts as open whenever currentPage is set; RecordPage sets it and RemovePage or
    /// ResetAll clears it.
    /// </summary>
    public bool usingMenu { get { return currentPage != null; } } 

    void Awake() {
        Instance = this;
        // Awake starts the dimming background, the level entry display and the black screen fully
        // transparent.
        transparentBG.alpha = 0;
        transparentBG.blocksRaycasts = false;
        levelStartDisplayGroup.alpha = 0;
        blackScreenPage.canvasGroup.alpha = 0;
    }

    void OnEnable()
    {
        Events.onPlayerTakeDamage += ResetIfOpeningAny;
    }

    void OnDisable()
    {
        Events.onPlayerTakeDamage -= ResetIfOpeningAny;
    }

    private void ResetIfOpeningAny() {
        if(currentPage != null) {
            ResetAll();
            // Only the Option state goes back to GamePlay; any other state set while pages were
            // open is left as it is.
            if(GameState.Is(GameState.Option)) { GameState.Set(GameState.GamePlay);}
        }
    }

    private void Update()
    {
        HandleInput();
        UpdateBossHp();
    }

    public void ShowTransparentBG(bool show) {
        if(transparentTween != null) {
            // The running fade is killed so two tweens never fight over the alpha.
            transparentTween.Kill();
        }
        // Duration scales with the remaining distance, 0.2 s for a full fade; showing from alpha
        // 0.5 takes 0.1 s, so a reversed fade keeps the same speed.
        float dur = show ? (1 - transparentBG.alpha) * 0.2f : transparentBG.alpha * 0.2f;
        transparentTween = transparentBG.DOFade(show ? 1 : 0, dur);
        // Raycast blocking switches at once rather than at fade end, so the background stops
        // blocking clicks as soon as hiding begins.
        transparentBG.blocksRaycasts = show;
    }

    public void RecordPage(UIPage page) {
        // An empty history means no page is open yet, so the first page moves the game into
        // Option. Otherwise the current page closes with removeRecord false, which keeps its
        // history entry so RemovePage can reopen it later.
        if(history.Count == 0) {
            GameState.Set(GameState.Option);
        }
        else {
            currentPage.Close(finishCallback: null, removeRecord: false);
        }

        history.AddOnce(page);
        currentPage = page;
    }

    public void ClearHistory() {
        history.Clear();
    }

    public void ClearHistoryExcept(UIPage page) {
        history.Clear();
        history.Add(page);
    }

    public static int shpropAlpha = Shader.PropertyToID("_Alpha");
    public static int shpropPercent = Shader.PropertyToID("_Percent");



    public void ResetAll() {
        // History is emptied before the pages close, so RemovePage, which returns early for pages
        // not in history, finds nothing to pop if a close leads there.
        history.Clear();
        openedPages.Clear();

        foreach(UIPage p in pages) {
            p.Close();
        }

        ShowTransparentBG(false);
        currentPage = null;
    }

    public void RemovePage(UIPage page) {
        // Only a recorded page can trigger a pop, but the top entry is removed even if it is a
        // different page. With history [Menu, Option], RemovePage(Menu) removes Option and reopens
        // Menu.
        if(history.Contains(page) == false) { return; }

        if(history.Count != 0) { history.RemoveAt(history.Count - 1); }

        if(history.Count > 0) {
            currentPage = history[history.Count - 1];
            // The page below reopens with addRecord false, so it is not pushed a second time.
            currentPage.Open(openBG: true, addRecord: false);
        }
        else {
            
            if(transparentBG.blocksRaycasts == true) {
                ShowTransparentBG(false);
            }
            
            currentPage = null;
            // Unless a scene is loading, the state is restored: the Title scene gives MainMenu,
            // otherwise ExecuteRoom if that was the previous state, else GamePlay. Since the first
            // recorded page set Option, previous is normally the state held before any page
            // opened.
            if(GameState.Is(GameState.LoadingScene) == false) {
                if((int)engine.currentSceneIndex == (int)SceneType.Title) {
                    GameState.Set(GameState.MainMenu);
                }
                else {
                    if(GameState.previous.Is(GameState.ExecuteRoom)) {
                        GameState.Set(GameState.ExecuteRoom);
                    }
                    else { GameState.Set(GameState.GamePlay); }
                }
            }
        }
    }

    private void HandleInput()
    {
        // While a page is open it alone gets input; Escape and Tab are read here only when none
        // is.
        if(currentPage != null) {
            currentPage.UpdatePage();
        }
        else {
            bool OpenMenu = Input.GetKeyDown(KeyCode.Escape);
            bool OpenInventoryPage = Input.GetKeyDown(KeyCode.Tab);
            if(GameState.Has(GameState.Capabilities.AllowsOpenInventory) && OpenInventoryPage) {
                inventoryPage.Open(openBG : true, addRecord: true);
            }

            // Escape opens the menu where AllowsOpenMenu is set; otherwise only the MainMenu state
            // gets the exit page.
            if(OpenMenu) {
                if(GameState.Has(GameState.Capabilities.AllowsOpenMenu)) {
                    audio.Play("button");
                    menuPage.Open(openBG : true, addRecord: true);
                }
                else {
                    if(GameState.Is(GameState.MainMenu)) {
                        audio.Play("button");
                        exitGamePage.Open(openBG : true, addRecord: true);
                    }
                }
            }
        }
    }

    public void UpdateBossHp()
    {
    }
}
