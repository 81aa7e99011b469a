/*
 * Trap that plays its "run" sound each time a scene switch finishes while it is enabled.
 */
using UnityEngine;

public class Trap1 : Trap
{
    private void OnEnable()
    {
        Events.onSwitchSceneFinish += OnSwitchSceneFinish;
    }

    private void OnDisable()
    {
        Events.onSwitchSceneFinish -= OnSwitchSceneFinish;
    }

    private void OnSwitchSceneFinish()
    {
        audioLibrary.Play("run");
    }
}
