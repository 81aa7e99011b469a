/*
 * Inventory slot icon whose Init sets the item and sprite and wires the button to show that item.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_ItemIcon : MonoBehaviour
{
    [SerializeField]
    private ItemSO itemSO;

    [SerializeField]
    private Image icon;

    [SerializeField]
    private Button iconBtn;

    public void Init(GameUI ui, InventoryPage inventoryPage, ItemSO itemSO, int count = 1)
    {
        this.itemSO = itemSO;
        icon.sprite = itemSO.icon;

        iconBtn.onClick.AddListener(() =>
        {
            // Clicks are ignored while the UI blocks buttons or an item is already displayed.
            if (!ui.CanClickButton()) return;

            if (inventoryPage.state == InventoryPage.PageState.ItemDisplay) return;

            GameAudio.Instance.Play("button");
            inventoryPage.ShowItem(itemSO);
        });
    }
}
