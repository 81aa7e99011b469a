/*
 * Main menu controller: Start wires every button and then either runs the logo and warning intro
 * once or goes straight to the menu. Each button handler returns early unless GameState allows
 * mouse clicks on UI, then plays the button sound and opens a page or an external web page. Global
 * show and hide events fade the button group over 0.75 s.
 */
using DG.Tweening;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;

public class UI_MainMenu : MonoBehaviour
{
    [Header("Buttons")]

    [SerializeField]
    private Button startBtn;
    [SerializeField]
    private Button memoriesBtn;

    [SerializeField]
    private Button optionBtn;
    [SerializeField]
    private Button exitBtn;

    [SerializeField]
    private Button cienBtn;
    [SerializeField]
    private Button twitterBtn;
    [SerializeField]
    private Button patreonBtn;

    [Space(10)]
    [SerializeField]
    private CanvasGroup logo;
    [SerializeField]
    private CanvasGroup warning;
    [SerializeField]
    private CanvasGroup maskBG;
    [SerializeField]
    private CanvasGroup blackBG;

    [SerializeField]
    private CanvasGroup btnsCanvasgroup;

    private void OnEnable()
    {
        Events.onHideMainMenu += Hide;
        Events.onShowMainMenu += Show;
    }

    private void OnDisable()
    {
        Events.onHideMainMenu -= Hide;
        Events.onShowMainMenu -= Show;
    }

    private void Hide(bool immdiately)
    {
        btnsCanvasgroup.DOFade(0, 0.75f);
    }

    private void Show(bool immdiately)
    {
        btnsCanvasgroup.DOFade(1, 0.75f);
    }

    private async void Start()
    {
        GameUI ui = GameUI.Instance;

        startBtn.onClick.AddListener(() =>
        {
            if (!GameState.Has(GameState.Capabilities.AllowsMouseClickUI)) return;

            // Both the GameState capability and ui.CanClickButton must allow the click before the
            // sound plays and the save slot page opens.
            if (!ui.CanClickButton()) return;
            GameAudio.Instance.Play("button");
            ui.gameSaveSlotPage.Open();
        });

        optionBtn.onClick.AddListener(() =>
        {
            if (!GameState.Has(GameState.Capabilities.AllowsMouseClickUI)) return;

            if (!ui.CanClickButton()) return;
            GameAudio.Instance.Play("button");

            ui.optionPage.Open();
        });

        exitBtn.onClick.AddListener(() =>
        {
            if (!GameState.Has(GameState.Capabilities.AllowsMouseClickUI)) return;

            GameAudio.Instance.Play("button");

            ui.exitGamePage.Open();
        });


        cienBtn.onClick.AddListener(() =>
        {
            if (!GameState.Has(GameState.Capabilities.AllowsMouseClickUI)) return;

            if (!ui.CanClickButton()) return;
            GameAudio.Instance.Play("button");

            // Opens an external web page in the system browser.
            Application.OpenURL("https://ci-en.dlsite.com/creator/00000");
        });

        twitterBtn.onClick.AddListener(() =>
        {
            if (!GameState.Has(GameState.Capabilities.AllowsMouseClickUI)) return;
            if (!ui.CanClickButton()) return;
            GameAudio.Instance.Play("button");

            Application.OpenURL("https://twitter.com/examplestudio");
        });

        patreonBtn.onClick.AddListener(() =>
        {
            if (!GameState.Has(GameState.Capabilities.AllowsMouseClickUI)) return;
            GameAudio.Instance.Play("button");

            Application.OpenURL("https://www.patreon.com/examplestudio");
        });

        // The intro plays only when the engine's logo option is on and this is the first entry to
        // the main scene. The flag is cleared first, so later returns skip the intro.
        if (Engine.Instance.showLogo && Engine.Instance.firstTimeEnterMainScene)
        {
            Engine.Instance.firstTimeEnterMainScene = false;

            await LogoDisplay();
        }
        else
        {
            // When the intro is skipped, the buttons are enabled and the MainMenu state is set
            // right away.
            btnsCanvasgroup.SetEnable(true);
            GameState.Set(GameState.MainMenu);
        }
    }

    public async Task LogoDisplay()
    {
        var showTime = 1.2f;
        var hideTime = 1f;

        var stayTime = 0.75f;

        Tween current = null;

        // Yields once, so the rest of the setup runs asynchronously after Start has returned.
        await Task.Yield();

        blackBG.alpha = 1;
        blackBG.gameObject.SetActive(true);
        logo.gameObject.SetActive(false);
        warning.gameObject.SetActive(false);

        btnsCanvasgroup.SetEnable(false);
        GameState.Set(GameState.Logo);

        // The three local helpers share current, so their update callbacks can kill the running
        // tween when Escape is pressed. The awaited task then ends early.
        async Task SkipableWait()
        {
            // A 0-to-0 float tween used only as a stayTime timer that Escape can cut short.
            current = DOVirtual.Float(0, 0, stayTime, (a) =>
            {
                if (Input.GetKeyDown(KeyCode.Escape))
                {
                    current.Kill();
                    current = null;
                }
            });

            await current.AsyncWaitForCompletion();
        }

        async Task ShowLogo(CanvasGroup canvas)
        {
            canvas.alpha = 0;
            canvas.gameObject.SetActive(true);

            current = DOVirtual.Float(0, 1, showTime, (a) =>
            {
                canvas.alpha = a;

                if (Input.GetKeyDown(KeyCode.Escape))
                {
                    // On skip, the alpha is snapped to its end value before the tween is killed.
                    canvas.alpha = 1;
                    current.Kill();
                    current = null;
                }
            });

            await current.AsyncWaitForCompletion();
        }

        async Task HideLogo(CanvasGroup canvas)
        {
            current = DOVirtual.Float(1, 0, hideTime, (a) =>
            {
                canvas.alpha = a;

                if (Input.GetKeyDown(KeyCode.Escape))
                {
                    canvas.alpha = 0;
                    current.Kill();
                    current = null;
                }
            });

            await current.AsyncWaitForCompletion();
        }


        // Sequence: the logo fades in over 1.2 s, holds for 0.75 s and fades out over 1 s, then
        // the warning does the same. That is about 5.9 s in total without skips.
        await ShowLogo(logo);
        await SkipableWait();
        await HideLogo(logo);

        await ShowLogo(warning);
        await SkipableWait();
        await HideLogo(warning);

        // The state and buttons are restored before the black background fades, so the menu
        // accepts clicks during that last 1 s fade.
        GameState.Set(GameState.MainMenu);

        btnsCanvasgroup.SetEnable(true);

        await HideLogo(blackBG);
    }
}
