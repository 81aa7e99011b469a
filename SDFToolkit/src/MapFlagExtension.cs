/*
 * Bit-flag helpers for MapFlag. The ref methods change the caller's variable in place. Has is true
 * when any bit of tar is set, Is needs an exact match, and IsBusy is true when any flag is above
 * zero.
 */
using UnityEngine;

public static class MapFlagExtension
{
    public static void SetOnly(this ref MapFlag cur, MapFlag tar) => cur = tar;
    public static bool Has(this MapFlag cur, MapFlag tar) => (cur & tar) > 0;
    public static void TurnOn(this ref MapFlag cur, MapFlag tar) => cur = cur | tar;
    public static void TurnOff(this ref MapFlag cur, MapFlag tar) => cur = cur & ~tar;
    public static void Toggle(this ref MapFlag cur, MapFlag tar) => cur ^= tar;
    public static void Clear(this ref MapFlag cur) => cur = MapFlag.None;
    public static bool Is(this MapFlag cur, MapFlag tar) => cur == tar;
    public static bool IsBusy(this MapFlag cur) => cur > 0;
}
