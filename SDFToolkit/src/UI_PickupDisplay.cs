/*
 * Same slide-and-fade popup as the message display, but it takes an ItemInfo. It fills a name
 * label from the item asset's itemNameKey and a count label, then runs a 0.3 s show, a 2 s hold
 * and a 0.2 s hide. Endpoints are taken from the rect's position when the component is enabled,
 * and the OnDisable reset keeps that position stable across enables.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class UI_PickupDisplay : MonoBehaviour 
{
    [SerializeField] private RectTransform rectTransform;
    [SerializeField] private CanvasGroup canvasGroup;
    [SerializeField] private TextMeshProUGUI nameText;
    [SerializeField] private TextMeshProUGUI countText;
    [SerializeField] private float yOffset;

    private Vector2 startPos;
    private Vector2 endPos;

    void OnEnable() 
    {
        startPos = rectTransform.anchoredPosition + yOffset * Vector2.up;
        endPos = rectTransform.anchoredPosition;

        canvasGroup.alpha = 0;
    }

    void OnDisable()
    {
        // Back at the resting position, which the next OnEnable reads again.
        rectTransform.anchoredPosition = endPos;
    }

    public void StartDisplay(ItemInfo info) 
    {
        // The key string is shown as it is; no lookup happens here.
        nameText.text = info.itemSO.itemNameKey;
        // A count of 3 shows as " x3", with the leading space kept.
        countText.text = $" x{info.count}";

        // Stopping the running coroutine first means a second pickup during the animation restarts
        // it from transparent at startPos, instead of two coroutines writing the same CanvasGroup.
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
            t += Time.deltaTime / showTime;
            t = Mathf.Clamp01(t);

            a = Easing.CubicEasingOut(t);
            canvasGroup.alpha = a;
            rectTransform.anchoredPosition = Vector2.Lerp(startPos, endPos, a);
            yield return null;
        }

        var durationTime = 2f;
        // The popup stays fully visible for 2 s between the show and hide phases, about 2.5 s in
        // all.
        yield return new WaitForSeconds(durationTime);

        var hideTime = 0.2f;
        t = 0f;
        a = 0;
        while (t < 1f) 
        {
            t += Time.deltaTime / hideTime;
            t = Mathf.Clamp01(t);

            a = Easing.CubicEasingOut(t);
            canvasGroup.alpha = 1 - a;
            rectTransform.anchoredPosition =  Vector2.Lerp(endPos, startPos, a);
            yield return null;
        }
    }
}
