using UnityEngine;

/// <summary>
/// No behaviour of its own. The item detail view is InventoryItemDisplay.
/// </summary>
public class InventoryItemDisplayPage : MonoBehaviour
{
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
