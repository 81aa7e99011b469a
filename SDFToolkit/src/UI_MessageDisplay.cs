/*
 * Shows a text message as a popup that fades in over 0.3 s while sliding from yOffset along up to
 * its resting anchored position. It holds for 2 s, then fades out over 0.2 s while sliding back.
 * OnEnable captures both endpoints from the current layout position. Each StartDisplay call
 * cancels any running animation and restarts it from transparent at the start point.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class UI_MessageDisplay : MonoBehaviour 
{
    [SerializeField] private RectTransform rectTransform;
    [SerializeField] private CanvasGroup canvasGroup;
    [SerializeField] private TextMeshProUGUI messageText;
    [SerializeField] private float yOffset;

    private Vector2 startPos;
    private Vector2 endPos;

    void OnEnable() 
    {
        // With yOffset 20 and a resting position of (0, 100), the popup starts at (0, 120) and
        // settles at (0, 100).
        startPos = rectTransform.anchoredPosition + yOffset * Vector2.up;
        endPos = rectTransform.anchoredPosition;

        canvasGroup.alpha = 0;
    }

    void OnDisable()
    {
        // Back at the resting position, which the next OnEnable reads again.
        rectTransform.anchoredPosition = endPos;
    }

    public void StartDisplay(string text) 
    {
        messageText.text = text;
        StopAllCoroutines();
        canvasGroup.alpha = 0;
        rectTransform.anchoredPosition = startPos;
        StartCoroutine(Display());
    }

    private IEnumerator Display() 
    {
        var t = 0f;

        var showTime = 0.3f;
        var a = 0f;
        while (t < 1f) 
        {
            // t grows by frame time divided by showTime, so it reaches 1 after about 0.3 s. The
            // clamp makes the last frame land exactly on alpha 1 at endPos.
            t += Time.deltaTime / showTime;
            t = Mathf.Clamp01(t);

            a = Easing.CubicEasingOut(t);
            canvasGroup.alpha = a;
            rectTransform.anchoredPosition = Vector2.Lerp(startPos, endPos, a);
            yield return null;
        }

        var durationTime = 2f;
        yield return new WaitForSeconds(durationTime);

        var hideTime = 0.2f;
        t = 0f;
        a = 0;
        while (t < 1f) 
        {
            t += Time.deltaTime / hideTime;
            t = Mathf.Clamp01(t);

            a = Easing.CubicEasingOut(t);
            // The hide phase reuses the same ease but inverts alpha and swaps the lerp ends, so
            // the popup fades from 1 to 0 while moving back to startPos.
            canvasGroup.alpha = 1 - a;
            rectTransform.anchoredPosition =  Vector2.Lerp(endPos, startPos, a);
            yield return null;
        }
    }
}
