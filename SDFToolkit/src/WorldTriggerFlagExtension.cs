/*
 * Bit helpers for WorldTrigger.Flag. The mutating ones take the flag by ref, so a call like
 * flag.TurnOn(...) on a field changes that field.
 */
using UnityEngine;
using System.Runtime.CompilerServices;

public static class WorldTriggerFlagExtension  
{
    public static void SetOnly(this ref WorldTrigger.Flag cur, WorldTrigger.Flag tar) {
        cur = tar;
    }

    public static bool Has(this WorldTrigger.Flag cur, WorldTrigger.Flag tar) {
        // True if any bit of tar is set, so Has(Disable | Used) is true when either one is.
        return (cur & tar) > 0;
    }

    public static void TurnOn(this ref WorldTrigger.Flag cur, WorldTrigger.Flag tar) 
    {
        cur |= tar;
    }

    public static void TurnOff(this ref WorldTrigger.Flag cur, WorldTrigger.Flag tar) 
    {
        cur &= ~tar;
    }

    public static void Toggle(this ref WorldTrigger.Flag cur, WorldTrigger.Flag tar) 
    {
        cur ^= tar;
    }

    public static void Clear(this ref WorldTrigger.Flag cur) {
        cur = WorldTrigger.Flag.None;
    }

    /// <summary>
    /// Exact match, unlike Has: Is(Used) is false when Used and PlayerStay are both set.
    /// </summary>
    public static bool Is(this WorldTrigger.Flag cur, WorldTrigger.Flag tar) 
    {
        return cur == tar;
    }

    public static bool IsBusy(this WorldTrigger.Flag cur) 
    {
        // True for any set bit, including PlayerStay on its own.
        return cur > 0;
    }
}
