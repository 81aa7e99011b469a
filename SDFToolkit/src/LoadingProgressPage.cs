/*
 * Shows a loading page whose progress is drawn by the material of a child RawImage through the
 * float "_Percent". Opening resets that value to 0 and fades in; progress then arrives through
 * SetProgress or through Report as an IProgress<float>.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class LoadingProgressPage : UIPage,IProgress<float>
{

    private Material loadingMat;

    /// <summary>
    /// The material is looked up lazily on first use, from the first RawImage found under this
    /// page.
    /// </summary>
    private Material LoadingMat
    {
        get
        {

            if (loadingMat == null)
            {
                loadingMat = GetComponentInChildren<RawImage>().material;
            }

            return loadingMat;
        }
    }

    /// <summary>
    /// Every argument is ignored: the fade uses Values.pageFadeInTime, with no callback, no
    /// background and no page record.
    /// </summary>
    public override DG.Tweening.Tween Open(float time = -1, Action finishCallback = null, bool openBG = true, bool addRecord = true)
    {
        LoadingMat.SetFloat("_Percent", 0);
        return base.Open(Values.pageFadeInTime, null, false, false);
    }

    public override DG.Tweening.Tween Close(float time = -1, Action finishCallback = null, bool removeRecord = true)
    {
        // Only time is passed on; the callback is dropped and no record is removed.
        return base.Close(time, null, false);
    }

    public void SetProgress(float progress)
    {
        LoadingMat.SetFloat("_Percent", progress);
    }

    /// <summary>
    /// Report lets this page be passed as IProgress&lt;float&gt; to loading code that reports
    /// progress.
    /// </summary>
    public void Report(float value)
    {
        LoadingMat.SetFloat("_Percent", value);
    }
}
