/*
 * Declares no state callbacks, so attaching it adds no behaviour.
 */
using UnityEngine;

public class AnimStateInjured : StateMachineBehaviour {
}
