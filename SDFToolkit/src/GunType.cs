/*
 * Names seven firearm kinds as a plain enum with default ordinals.
 */
using UnityEngine;

public enum GunType
{
    Pistol,
    Machine1,
    Machine2,
    ShotGun,
    MiniGun,
    SniperGun,
    RocketGun
}
