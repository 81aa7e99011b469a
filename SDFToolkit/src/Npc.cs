/*
 * Base for dialog characters. Each NpcType's dialog stage lives in a static dictionary shared by
 * every instance of that type, and the stage chooses which dialog asset GetDialogContent returns.
 * Enabling registers the NPC with the save system and seeds its stage at 0. Loading restores a
 * saved stage and lets the subclass apply it through SetProcessIndex, while MoveNext advances the
 * stage and saves at once.
 */
using Eflatun.SceneReference;
using System.Collections.Generic;
using UnityEngine;

public abstract class Npc : MonoBehaviour, IDialogger, IMapDataSaver
{
    /// <summary>
    /// 通用信息
    /// 类型是什么？
    /// 在对话的第几阶段？
    /// </summary>
    public static Dictionary<NpcType, int> ProcessIndexDictionary = new Dictionary<NpcType, int>();

    public NpcSO so;
    public Animator animator;
    public Collider2D coll;

    public NpcType NpcType => so.type;

    public virtual IDialogger.DialogType type => IDialogger.DialogType.Npc;


    /// <summary>
    /// Throws KeyNotFoundException while no entry exists for this type; OnEnable creates the entry.
    /// </summary>
    public int ProcessIndex => ProcessIndexDictionary[NpcType];

    protected virtual void OnEnable()
    {
        Saves.dataSavers.Add(this);

        // 若此类型为第0阶段，添加
        if (!ProcessIndexDictionary.ContainsKey(so.type))
        {
            ProcessIndexDictionary[so.type] = 0;
        }
    }

    protected virtual void OnDisable()
    {
        Saves.dataSavers.Remove(this);
    }

    public (Sprite, DialogSO) GetDialogContent()
    {
        // The stage doubles as an index into so.dialogs, so stage 2 picks the third dialog.
        return (so.icon, so.dialogs[ProcessIndex]);
    }

    public virtual void OnDialogFinish(bool readAllSentence = true) { }
    public virtual DialogResult OnSentenceFinish(DialogPage page, int index) => DialogResult.Continue;
    public virtual void TransportTo(int index) { }


    public virtual void Save(Saves save, ref MapData mapData)
    {
        var index = ProcessIndex;
        // Stage 0 is not written, so a save only records NPCs that have progressed, and Load then
        // leaves them at their seeded 0.
        if (index != 0)
        {
            mapData.npcs[so.type] = index;
        }
    }

    public virtual void Load(Saves save, in MapData mapData, in PlayerData playerData)
    {
        // On a finished map the NPC is hidden and no stage is restored.
        if (mapData.mapFlag.Has(MapFlag.Finished))
        {
            gameObject.SetActive(false);
            return;
        }

        if (!mapData.npcs.ContainsKey(so.type))
        {
            return;
        }

        var index = mapData.npcs[so.type];
        // The shared dictionary is updated before SetProcessIndex, so ProcessIndex already matches
        // the pose the subclass applies.
        ProcessIndexDictionary[so.type] = index;
        SetProcessIndex(index);
    }

    public abstract void SetProcessIndex(int index);

    public void MoveNext(Npc npc)
    {
        // Increments the stage of the passed NPC's type, which need not be this one, then saves
        // through this instance.
        ProcessIndexDictionary[npc.NpcType]++;
        Saves.Instance.Save(this, true);
    }
    public void SetEnable(bool enable, bool setVisual = true)
    {
        if (setVisual)
        {
            animator.gameObject.SetActive(enable);
        }
        coll.enabled = enable;
    }

}
