/*
 * Fades an interaction prompt sprite toward a target alpha every frame. Show and Hide set the
 * target to 1 or 0 and can snap the alpha at once. Draw then moves the alpha toward the target at
 * separate fade-in and fade-out speeds.
 */
using UnityEngine;

public class InteractiveIcon : MonoBehaviour
{
    [SerializeField] private WorldTrigger worldTrigger;
    [SerializeField][HideInInspector] private SpriteRenderer iconRnder;
    public Sprite enableSprite;
    [SerializeField] private Sprite disableSprite;
    [SerializeField] private Sprite pointSprite;
    /// <summary>
    /// The renderer is found among the children on first use and cached in the serialized field.
    /// </summary>
    public SpriteRenderer Rnderer {
        get {
            if(iconRnder == null) {
                iconRnder = GetComponentInChildren<SpriteRenderer>();
            }
            return iconRnder;
        }
    }

    private Coroutine fadeCoroutine;
    private bool show;
    private float pointTarget;
    private float interactiveTarget;

    private void Fade(bool fadein) {
        if(fadein) { interactiveTarget = 1; }
        else { interactiveTarget = 0; }
    }

    public void Show(bool immdiately = false) {
        Fade(true);
        if(immdiately) { Rnderer.SetAlpha(1);  }
    }
    
    public void Hide(bool immdiately = false) {
        Fade(false);
        if(immdiately) { Rnderer.SetAlpha(0);  }
    }

    private void Update()
    {
        Draw();
    }

    public void ShowIfPlayerStay() {
        if(worldTrigger.flag.Has(WorldTrigger.Flag.PlayerStay)) {
            Show();
        }
    }

    public void Draw() {
        float a = Rnderer.Alpha();
        // Exact equality is reachable because MoveTowards lands exactly on the target.
        if(a == interactiveTarget) { return; }
        // A target above 0.5 means fading in. At a speed of 2 per second and 60 fps, each frame
        // moves the alpha about 0.033.
        float speed = interactiveTarget > 0.5f ? Values.InteractiveIconFadeInSpeed : Values.InteractiveIconFadeOutSpeed;
        Rnderer.SetAlpha(Mathf.MoveTowards(a, interactiveTarget, speed * Time.deltaTime));
    }
}
