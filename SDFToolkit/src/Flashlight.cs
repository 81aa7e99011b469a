/*
 * Drives a light that either follows the crosshair's aim point or tweens to a locked position,
 * fading its intensity on and off with DOTween. Each fade kills the running intensity tween first,
 * so two fades do not fight over the value. Each toggle starts a 0.5 second cooldown, which
 * CanTurnOnOrOff reports.
 */
using DG.Tweening;
using UnityEngine;

public class Flashlight : MonoBehaviour
{
    public enum State
    {
        FollowMouse,
        LockOnPlayer,
        LockOnExecute,
    }

    private float nextTurnOnTime = -1f;
    private bool turnOn;
    private Tween intensityTween;

    [SerializeField]
    private State state;
    [SerializeField]
    private Light light;
    [SerializeField]
    private Light headLight;
    [SerializeField]
    private Crosshair crosshair;

    private Vector2 targetPos;

    public void TurnOn()
    {
        transform.position = crosshair.GetAimPos().WithZ(0);
        turnOn = true;
        headLight.gameObject.SetActive(true);
        light.gameObject.SetActive(true);
        if (intensityTween != null)
            intensityTween.Kill();
        ResetTurnOnTimer();
        float duration = 0.15f;
        intensityTween = DOVirtual.Float(light.intensity, 1f, duration, (intensity) => light.intensity = intensity);
    }

    public void TurnOff()
    {
        turnOn = false;
        headLight.gameObject.SetActive(false);
        if (intensityTween != null)
            intensityTween.Kill();
        ResetTurnOnTimer();
        float duration = 0.1f;
        intensityTween = DOVirtual.Float(light.intensity, 0f, duration, (intensity) => light.intensity = intensity);
        // The light object is deactivated only once the fade to zero completes, while the head
        // light goes off at once.
        intensityTween.onComplete += () =>
            {
                light.gameObject.SetActive(false);
            };
    }

    private void Update()
    {
        if (state == State.FollowMouse)
        {
            transform.position = crosshair.GetAimPos().WithZ(0);
        }
    }

    public bool CanTurnOnOrOff() => Time.time > nextTurnOnTime;

    private void ResetTurnOnTimer()
    {
        nextTurnOnTime = Time.time + 0.5f;
    }

    public void ExecuteLockOn(Vector2 pos)
    {
        if (turnOn == false)
        {
            TurnOn();
        }
        state = State.LockOnExecute;
        transform.DOMove(pos, 0.2f);
    }

    public void PlayerLockOn(Vector2 pos)
    {
        // Once ExecuteLockOn has set LockOnExecute, player lock and unlock calls return early, so
        // that lock takes precedence.
        if (state == State.LockOnExecute) return;
        state = State.LockOnPlayer;
        transform.DOMove(pos, 0.2f);
    }

    public void PlayerUnlock()
    {
        if (state == State.LockOnExecute) return;
        var tween = transform.DOMove(crosshair.GetAimPos().WithZ(0), 0.06f)
        .SetEase(Ease.OutSine);

        // State stays LockOnPlayer until the short return tween finishes, so Update does not
        // override the position mid-tween.
        tween.onComplete += () =>
        {
            state = State.FollowMouse;
        };
    }

    public bool IsTurnOn() => turnOn;
}
