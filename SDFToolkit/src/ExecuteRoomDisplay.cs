using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One execution shown in the execute room. Every display in a loaded scene is listed from its
/// Awake until it is destroyed, so the page finds it while it is turned off.
/// </summary>
public class ExecuteRoomDisplay : MonoBehaviour, IExecuteRoomDisplay
{
    public static readonly List<ExecuteRoomDisplay> displays = new List<ExecuteRoomDisplay>();

    public CollectionType type;
    [SerializeField] private Animator animator;

    private void Awake()
    {
        displays.Add(this);
    }

    private void OnDestroy()
    {
        displays.Remove(this);
    }

    public void Display()
    {
        gameObject.SetActive(true);
        animator.SetTrigger(MAKeys.Execute);
    }

    public void Disable()
    {
        gameObject.SetActive(false);
    }
}
