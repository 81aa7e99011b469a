/*
 * Holds an NPC's index and its CharacterState, with no behaviour.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class NpcData
{
    public int index;
    public CharacterState characterState;
}
