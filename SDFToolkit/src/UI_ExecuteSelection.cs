/*
 * Data holder pairing a CollectionType with its icon button.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_ExecuteSelection : MonoBehaviour
{
    public CollectionType type;
    public Button iconBtn;
}
