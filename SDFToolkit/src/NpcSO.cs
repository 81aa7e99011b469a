/*
 * NPC asset with a name, icon, type and dialogs.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "ZendaVia/Npc")]
public class NpcSO : ScriptableObject
{
	public string npcName;
	public Sprite icon;
	public DialogSO[] dialogs;
	public NpcType type;
}
