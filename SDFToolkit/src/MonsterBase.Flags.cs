/*
 * Declares the bit flags that record a monster's condition and actions. Each member uses its own
 * bit from 0 to 11, so several can be set at once and tested with MonsterFlagsExtension.
 */
using System;
using UnityEngine;

public abstract partial class MonsterBase
{

    [Flags]
    public enum Flags
    {

        /// <summary>
        /// None is zero, so Has(None) is always false under the extension's bitwise check.
        /// </summary>
        None = 0,
        Dead = 1 << 0,

        FoundPlayer = 1 << 1,
        IsAttacking = 1 << 2,
        DamageChecking = 1 << 3,
        HasAttackedPlayer = 1 << 4,
        Execute = 1 << 5,
        DoingExecute = 1 << 6,

        Injured = 1 << 7,



        WaitForArrive = 1 << 8,

        #region  Boss
        Sleep = 1 << 9,
        WakingUp = 1 << 10,
        #endregion

        #region BodyPart
        ReturnToInitPos = 1 << 11,

        #endregion
    }

}
