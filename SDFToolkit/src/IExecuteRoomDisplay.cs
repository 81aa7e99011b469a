/*
 * Shows or hides a display through Display and Disable; a MonoBehaviour's own transform property
 * satisfies the Transform member.
 */
using UnityEngine;

public interface IExecuteRoomDisplay
{
    Transform transform { get; }
    void Display();
    void Disable();
}
