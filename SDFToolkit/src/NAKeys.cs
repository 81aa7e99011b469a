/*
 * Holds animator parameter IDs grouped by NPC prefix; Npc3 passes the NPC3 ones to
 * Animator.SetTrigger, so no string is hashed per call.
 */
using UnityEngine;

/// <summary>
/// Animator parameter hashes, computed once; the string names must match the animator controller
/// parameters exactly.
/// </summary>
public static class NAKeys
{
    public static int NPC1_BRAIN = Animator.StringToHash("Brain");
    public static int NPC1_LOOK = Animator.StringToHash("Look");
    public static int NPC1_DEAD = Animator.StringToHash("Dead");
    public static int NPC3_FACE_TO_FACE = Animator.StringToHash("FaceToFace");
    public static int NPC3_GIVE_BRAIN = Animator.StringToHash("GiveBrain");
    public static int NPC3_GIVE_SNACK = Animator.StringToHash("GiveSnack");
    public static int NPC3_SNACKING = Animator.StringToHash("Snacking");
    /// <summary>
    /// Npc3 fires this trigger twice: after stage 0 sentence 15 and after stage 2 sentence 8.
    /// </summary>
    public static int NPC3_LEAVE = Animator.StringToHash("Leave");
    public static int NPC3_AILMENTS = Animator.StringToHash("Ailments");
    public static int NPC3_HELP = Animator.StringToHash("Help");
    /// <summary>
    /// Npc3.SetProcessIndex sets this for both stage 0 and stage 2.
    /// </summary>
    public static int NPC3_IDLE = Animator.StringToHash("Idle");
}
