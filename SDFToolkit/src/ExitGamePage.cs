using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Asks before quitting: yes quits the game, no closes the question.
/// </summary>
public class ExitGamePage : UIPage
{
    [SerializeField] private Button yesBtn;
    [SerializeField] private Button noBtn;

    private void Start()
    {
        yesBtn.onClick.AddListener(() =>
        {
            if (!ui.CanClickButton()) return;
            GameAudio.Instance.Play("button");
            Application.Quit();
        });

        noBtn.onClick.AddListener(() =>
        {
            if (!ui.CanClickButton()) return;
            GameAudio.Instance.Play("button");
            Close();
        });
    }
}
