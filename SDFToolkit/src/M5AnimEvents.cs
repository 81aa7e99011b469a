/*
 * Forwards the WakeUpFinish and OnDead animation events to the parent M5 found at Awake.
 */
using UnityEngine;

public class M5AnimEvents : MonoBehaviour {
    M5 m5;

    void Awake() {
        m5 = GetComponentInParent<M5>();
    }

    void WakeUpFinish() {
        m5.WakeUpFinish();
    }

    void OnDead() {
        m5.OnDead();
    }
}
