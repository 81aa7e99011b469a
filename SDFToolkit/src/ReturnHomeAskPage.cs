/*
 * Confirmation dialog for returning home. Both buttons act only while the game state allows mouse
 * clicks on UI. Yes calls ReturnToHome after the close tween completes and No just closes. Each
 * page update runs EscEvent.
 */
using UnityEngine;
using UnityEngine.UI;

public class ReturnHomeAskPage : UIPage
{
    [SerializeField] private Button yesBtn;
    [SerializeField] private Button noBtn;

    private void Start()
    {
        yesBtn.onClick.AddListener(() => 
        {
            if (!GameState.Has(GameState.Capabilities.AllowsMouseClickUI)) return;
            GameAudio.Instance.Play("button");
            CloseAsLastPage().onComplete += async () =>
            {
                Engine.Instance.ReturnToHome();
            };
        });

        noBtn.onClick.AddListener(() => 
        {
            if (!GameState.Has(GameState.Capabilities.AllowsMouseClickUI)) return;
            GameAudio.Instance.Play("button");
            Close();
        });
    }

    public override void UpdatePage()
    {
        EscEvent();
    }
}
