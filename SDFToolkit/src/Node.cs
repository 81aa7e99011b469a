/*
 * Base behaviour-tree node: children run in AddChild order, and index is the cursor that
 * subclasses advance and Reset sets back to 0.
 */
using System.Collections.Generic;

#nullable enable

public class Node {
    public enum Status {
        Success,
        Failure,
        Running
    }

    public readonly string name;

    public readonly List<Node> children = new List<Node>();

    public Node? parent;

    protected int index;

    public Node(Node? parent = null) {
        this.parent = parent;
    }

    /// <summary>
    /// Needs a child at index; on an empty list the indexer throws.
    /// </summary>
    public virtual Status Process() {
        return children[index].Process();
    }

    public virtual void Reset() {
        index = 0;
    }

    public void AddChild(Node node) {
        children.Add(node);
    }
}
