/*
 * Composite behaviour-tree nodes that keep their place in children with the inherited index, so
 * one pass can span several ticks; Parallel ticks every child and always reports Success, whatever
 * they return.
 */
using UnityEngine;

#nullable enable

public class BehaviourTree : Node {
    public BehaviourTree(string name = "behaviour Tree") {
    }

    /// <summary>
    /// Runs children within one tick while they succeed, returning any other status with index kept
    /// so the next tick resumes there; a finished or empty list rewinds and succeeds.
    /// </summary>
    public override Status Process() {
        while (index < children.Count) {
            var state = children[index].Process();
            if (state != Status.Success) {
                return state;
            }

            index++;
        }

        Reset();

        Debug.Log("behaviour Tree reset");
        return Status.Success;
    }
}


//经典复合节点
public class Sequence : Node {
    public Sequence(Node? parent = null) {
        this.parent = parent;
    }


    /// <summary>
    /// One child per tick. With two children that both succeed: tick 1 Running, tick 2 Success,
    /// tick 3 rewinds and returns Success again, tick 4 restarts child 0.
    /// </summary>
    public override Status Process() {
        if (index < children.Count) {
            switch (children[index].Process()) {
                case Status.Running:
                    return Status.Running;
                case Status.Failure:
                    Reset();
                    return Status.Failure;
                case Status.Success:
                    index++;
                    return index == children.Count ? Status.Success : Status.Running;
            }
        }

        Reset();

        return Status.Success;
    }
}

public class Selector : Node {
    /// <summary>
    /// Failure moves to the next child but reports Running, so three failing children give Running,
    /// Running, Running, then Failure with index rewound.
    /// </summary>
    public override Status Process() {
        if (index < children.Count) {
            switch (children[index].Process()) {
                case Status.Success:
                    Reset();
                    return Status.Success;
                case Status.Failure:
                    index++;
                    return Status.Running;
                case Status.Running:
                    return Status.Running;
            }
        }

        Reset();

        return Status.Failure;
    }
}

public class Parallel : Node {
    public override Status Process() {
        foreach (var child in children) {
            child.Process();
        }

        return Status.Success;
    }
}
