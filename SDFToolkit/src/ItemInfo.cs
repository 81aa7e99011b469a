/*
 * Serializable pairing of an item asset with a stack count, built through one constructor.
 */
using UnityEngine;
using DG.Tweening;


[System.Serializable]
public struct ItemInfo 
{
    public ItemSO itemSO;
    public int count;

    public ItemInfo(ItemSO itemSO, int count) 
    {
        this.itemSO = itemSO;
        this.count = count;
    }
}
