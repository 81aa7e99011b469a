/*
 * Adds bitwise helpers to MonsterBase.Flags. The changing helpers take the value by ref, so they
 * write straight into the field they are called on.
 */
using System;

public static class MonsterFlagsExtension
{



    /// <summary>
    /// True if any bit of tar is set, so Has(Dead | Injured) is true when either is on; Has(None)
    /// is always false.
    /// </summary>
    public static bool Has(this MonsterBase.Flags cur, MonsterBase.Flags tar)
    {
        return (cur & tar) > 0;
    }

    public static void TurnOn(this ref MonsterBase.Flags cur, MonsterBase.Flags tar)
    {
        cur = cur | tar;
    }

    public static void TurnOff(this ref MonsterBase.Flags cur, MonsterBase.Flags tar)
    {
        cur &= ~tar;
    }

    /// <summary>
    /// XOR flips each bit in tar, turning on those that were off and off those that were on.
    /// </summary>
    public static void Toggle(this ref MonsterBase.Flags cur, MonsterBase.Flags tar)
    {
        cur = cur ^ tar;
    }

    public static void Clear(this ref MonsterBase.Flags cur)
    {
        cur = MonsterBase.Flags.None;
    }
    /// <summary>
    /// Exact match: every other bit must also agree, unlike Has.
    /// </summary>
    public static bool Is(this MonsterBase.Flags cur, MonsterBase.Flags tar)
    {
        return cur == tar;
    }

}
