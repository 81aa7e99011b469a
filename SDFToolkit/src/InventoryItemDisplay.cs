/*
 * Item detail panel inside the inventory: Setup fills the icon and localized text from an ItemSO,
 * ResetAll blanks them, and the quit button asks the owning InventoryPage to close it.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class InventoryItemDisplay : UIPage
{
    [SerializeField] private InventoryPage inventoryPage;
    [SerializeField] private TextMeshProUGUI text;
    [SerializeField] private Image iconImage;
    [SerializeField] private Button quitBtn;

    private void Start()
    {
        quitBtn.onClick.AddListener(() =>
        {
            inventoryPage.CloseItem();
            GameAudio.Instance.Play("button");
        });
    }

    public void Setup(ItemSO itemSO)
    {
        iconImage.sprite = itemSO.icon;
        text.SetText(Engine.Instance.GetLocalizationText(itemSO), true);
    }

    public void ResetAll() {
        iconImage.sprite = null;
        text.text = "";
    }
}
