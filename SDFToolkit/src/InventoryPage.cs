/*
 * Inventory screen with two modes, the item grid and an item detail overlay. Load rebuilds the
 * grid from saved item data. Door cards are hidden at Start and revealed by DisplayDoorCard.
 * ShowItem and CloseItem switch modes, dimming and locking the grid while the detail panel is up.
 * The mode decides which keys UpdatePage reacts to.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class InventoryPage : UIPage
{
    [SerializeField] private UI_ItemIcon itemIconTemplatePrefab;
    [SerializeField] private Button quitBtn;
    [SerializeField] private Transform itemHolderTrans;
    [SerializeField] private GameObject aCard;
    [SerializeField] private GameObject bCard;
    [SerializeField] private GameObject abCard;
    [SerializeField] private GameObject oCard;
    [SerializeField] private CanvasGroup inventoryCanvasGroup;
    [SerializeField] private CanvasGroup doorCardCanvasGroup;
    public InventoryItemDisplay inventoryItemDisplay;
    /// <summary>
    /// Defaults to Inventory; ShowItem and CloseItem switch it.
    /// </summary>
    public PageState state;

    public enum PageState
    {
        Inventory,
        ItemDisplay
    }

    void Start() {
        inventoryItemDisplay.SetShow(false);
        quitBtn.onClick.AddListener(() =>
        {
            if(ui.CanClickButton() == false) {return;}
            // The quit button does nothing while the detail panel is open.
            if(state != PageState.Inventory) { return;}
            GameAudio.Instance.Play("closeInventory");
            Close();
        });

        aCard.SetActive(false);
        bCard.SetActive(false);
        abCard.SetActive(false);
        oCard.SetActive(false);
    }

    public override void UpdatePage()
    {
        bool closeByEsc = Input.GetKeyDown(KeyCode.Escape);
        bool closeByTab = Input.GetKeyDown(KeyCode.Tab);

        // In Inventory mode, Escape or Tab closes the page; in ItemDisplay, only Escape works, and
        // it returns to the grid instead of closing.
        switch(state) {
            case PageState.Inventory:
                if(closeByEsc || closeByTab) {
                    Close();
                }
                break;
            case PageState.ItemDisplay:
                if (closeByEsc) {
                    CloseItem();
                }
                break;
        }
    }


    public void Load(List<ItemData> itemDatas) {
        // Children are removed from last to first so the indexes stay valid. Destroy is deferred
        // to the end of the frame, so the old icons still count as children until then.
        for (int i = itemHolderTrans.childCount - 1; i >= 0; i--)
        {
            Destroy(itemHolderTrans.GetChild(i).gameObject);
        }

        // An empty list leaves the grid empty.
        if(itemDatas.Count == 0) { return; }

        foreach(var item in itemDatas) {
            var itemSO = Saves.Instance.GetItemSO(item.uniqueType);
            // Only Valuables flagged showInInventory get an icon; every other item is skipped.
            if(itemSO.type == ItemType.Valuables && itemSO.showInInventory) {
                GetNewItem(itemSO);
            }
        }
    }

    public void GetNewItem(ItemSO itemSO, int count = 1) {
        UI_ItemIcon icon = Instantiate(itemIconTemplatePrefab, itemHolderTrans);
        icon.Init(ui, this, itemSO, count);
    }

    public void DisplayDoorCard(DoorType type) {
        print("Display Door Card");
        // A door type not listed leaves every card as it is, and a card once shown stays shown.
        switch(type) {
            case DoorType.A:
                aCard.gameObject.SetActive(true);
                break;
            case DoorType.B:
                bCard.gameObject.SetActive(true);
                break;
            case DoorType.AB:
                abCard.gameObject.SetActive(true);
                break;
            case DoorType.O:
                oCard.gameObject.SetActive(true);
                break;
        }
    }

    /*
        Inverntory Item Display
    */
    public void ShowItem(ItemSO itemSO) {
        inventoryItemDisplay.Setup(itemSO);
        inventoryItemDisplay.Open(openBG: false, addRecord: false);
        state = PageState.ItemDisplay;
        // The grid is dimmed to 30% and made non-interactable, while the door cards are only
        // dimmed.
        inventoryCanvasGroup.alpha = 0.3f;
        inventoryCanvasGroup.interactable = false;
        doorCardCanvasGroup.alpha = 0.3f;
    }

    public void CloseItem() {
        inventoryItemDisplay.Close(-1f, null, false);
        state = PageState.Inventory;
        inventoryCanvasGroup.alpha = 1f;
        inventoryCanvasGroup.interactable = true;
        doorCardCanvasGroup.alpha = 1f;
    }

    public override Tween Open(float time = -1, Action finishCallback = null, bool openBG = true, bool addRecord = true)
    {
        GameAudio.Instance.Play("openInventory");
        // The caller's openBG and addRecord are ignored: the page always opens without the
        // background and with a history record.
        return base.Open(time, finishCallback, false, true);
    }
}
