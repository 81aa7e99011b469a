using UnityEngine;

/// <summary>
/// extension methods of CanvasGroup
/// </summary>
public static class CanvasGroupExtension
{
    /// <summary>
    /// Turns input on or off, as UIPage.SetEnable does for a page.
    /// </summary>
    public static void SetEnable(this CanvasGroup canvasGroup, bool enable)
    {
        canvasGroup.interactable = enable;
        canvasGroup.blocksRaycasts = enable;
    }
}
