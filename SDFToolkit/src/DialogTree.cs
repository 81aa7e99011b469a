/*
 * Models per-sentence dialog callbacks as a tree keyed by integers. A path of indices such as
 * (stage, sentence) is walked down from the root, and a DialogTrigger reached at the end runs its
 * callback and returns its stored result, which is Pause unless given otherwise. A missing key
 * anywhere along the path yields Continue.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;

public class DialogNode
{
    public Dictionary<int, DialogNode> children = new Dictionary<int, DialogNode>();

    public virtual DialogResult Process(params int[] index)
    {
        var node = this;
        if (index.Length != 0)
        {
            for (int i = 0; i < index.Length; i++)
            {
                var curIndex = index[i];
                // Example: Process(1, 3) looks up child 1 and then its child 3; if stage 1 has no
                // entry for sentence 3, the walk stops and the dialog simply continues.
                if (!node.children.TryGetValue(curIndex, out var child))
                {
                    return DialogResult.Continue;
                }
                node = child;
            }
        }
        // A DialogTrigger at the end of the path runs; a plain DialogNode there, or an empty path,
        // has nothing to run and continues.
        return node == this ? DialogResult.Continue : node.Process();
    }

    public void AddChild(int index, DialogNode node)
    {
        // Reusing an index replaces the earlier child instead of adding a second one.
        children[index] = node;
    }
}

public class DialogTrigger : DialogNode
{
    public Action callback;
    private DialogResult result;
    public DialogTrigger(Action callback, DialogResult result = DialogResult.Pause)
    {
        this.callback = callback;
        this.result = result;
    }
    public override DialogResult Process(params int[] index)
    {
        Debug.Log("Trigger at" + index);
        callback.Invoke();
        return result;
    }
}
