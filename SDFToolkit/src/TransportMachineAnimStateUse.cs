/*
 * Declares an animator state behaviour with no overrides, so it keeps StateMachineBehaviour's
 * default callbacks.
 */
using UnityEngine;

public class TransportMachineAnimStateUse : StateMachineBehaviour
{
}
