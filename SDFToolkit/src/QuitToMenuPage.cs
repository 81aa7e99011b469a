/*
 * Confirmation dialog for leaving to the main menu: Yes sets the LoadingScene state, closes the
 * page and, once the close tween completes, switches to MainMenu; No just closes it.
 */
using UnityEngine;
using UnityEngine.UI;

public class QuitToMenuPage : UIPage
{
    [SerializeField] private Button yesBtn;
    [SerializeField] private Button noBtn;

    private void Start()
    {
        yesBtn.onClick.AddListener(() => 
        {
            if (!ui.CanClickButton()) return;
            GameAudio.Instance.Play("button");
            GameState.Set(GameState.LoadingScene);
            CloseAsLastPage().onComplete += async () =>
            {
                await Engine.Instance.SwitchScene(SceneIndex.MainMenu);
            };
        });

        noBtn.onClick.AddListener(() => 
        {
            if (!ui.CanClickButton()) return;
            GameAudio.Instance.Play("button");
            Close(); 
        });
    }
}
