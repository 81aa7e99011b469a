/*
 * Base item asset with a name key, icon, type and inventory visibility.
 */
using UnityEngine;

public class ItemSO : ScriptableObject
{
	public bool mutiLanguage;
	public string itemNameKey;
	public ItemUniqueType uniqueType;
	public Sprite icon;
	public ItemType type;
	public bool showInInventory;
}
