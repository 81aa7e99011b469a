/*
 * Holds animator parameter hashes, one shader property ID and audio clip keys as shared static
 * values, so each lookup reuses a precomputed int instead of hashing a string each time. The audio
 * keys are names passed to an audio library's Play call.
 */
using UnityEngine;

public static class MAKeys
{
    public static readonly int Speed = Animator.StringToHash("Speed");
    public static readonly int Injured = Animator.StringToHash("Injured");
    public static readonly int Execute = Animator.StringToHash("Execute");
    public static readonly int Attack0 = Animator.StringToHash("Attack0");
    public static readonly int Attack1 = Animator.StringToHash("Attack1");
    public static readonly int Attack2 = Animator.StringToHash("Attack1");
    public static readonly int Attack3 = Animator.StringToHash("Attack1");
    public static readonly int HeadAttack = Animator.StringToHash("HeadAttack");
    public static readonly int BodyAttack = Animator.StringToHash("BodyAttack");

    public static readonly int Down = Animator.StringToHash("Down");
    /// <summary>
    /// The body death trigger uses the parameter named Dead0 and the head death trigger uses Dead1.
    /// </summary>
    public static readonly int BodyDead = Animator.StringToHash("Dead0");
    public static readonly int HeadDead = Animator.StringToHash("Dead1");
    public static readonly int WakeUp = Animator.StringToHash("WakeUp");

    /// <summary>
    /// Shader.PropertyToID yields the ID for a material property instead of an animator parameter.
    /// </summary>
    public static readonly int HitFactor = Shader.PropertyToID("_HitFactor");

    public static readonly string Audio_BodyDead = "dead0";
    public static readonly string Audio_HeadDead = "dead1";
    public static readonly string Audio_Attack0 = "attack0";
    public static readonly string Audio_Attack1 = "attack1";

    public static readonly string Audio_HitCover = "hitCover";

    public static readonly string Audio_Execute = "execute";


    /// <summary>
    /// This one is not readonly, so an assignment anywhere changes it for every caller.
    /// </summary>
    public static int AttackLayerIndex = 1;

    public static readonly int Explode = Animator.StringToHash("Explode");

    public static readonly string Audio_Explode = "explode";

    public static readonly int RunningImmdiately = Animator.StringToHash("RunningImmdiately");
}
