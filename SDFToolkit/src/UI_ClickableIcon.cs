/*
 * Pulses an icon's alpha while enabled and fades it out when disabled. A percent of -1 marks the
 * idle state, in which Update does nothing.
 */
using UnityEngine;

public class UI_ClickableIcon : MonoBehaviour
{
    [SerializeField]
    private CanvasGroup canvasGroup;

    private float percent = -1;
    private bool enable;

    private void Start()
    {
        if (!enable)
        {
            canvasGroup.alpha = 0;
        }
    }

    private void Update()
    {
        if (percent == -1) return;

        if (enable)
        {
            percent += Time.deltaTime / Values.clickIconFadeTime;
            percent = Mathf.Clamp01(percent);
            // The sine over 0..1 rises and then falls: percent 0.5 gives alpha 1, while 0 and 1
            // give 0. Reaching 1 restarts the pulse.
            float alpha = Mathf.Sin(percent * Mathf.PI);

            canvasGroup.alpha = alpha;

            if (percent == 1)
            {
                percent = 0;
            }

        }
        else
        {
            // Fades out at 6 alpha per second, about 0.17 s from full.
            canvasGroup.alpha = Mathf.MoveTowards(canvasGroup.alpha, 0, 6 * Time.deltaTime);

            if (canvasGroup.alpha == 0)
            {
                percent = -1;
            }
        }
    }

    public void SetEnable(bool value, bool immdiately = false)
    {
        if (immdiately)
        {
            canvasGroup.alpha = value ? 1 : 0;
        }

        if (enable == value) return;

        enable = value;

        if (enable && percent == -1) percent = 0;
    }
}
