/*
 * Wraps a bool delegate as a leaf strategy: true gives Success, false gives Failure, never
 * Running; Reset defaults to a no-op.
 */
using System;
using UnityEngine;

public interface IStrategy {
    Node.Status Process();
    public void Reset() { }
}

public class Condition : IStrategy
{
    readonly Func<bool> predicate;

    public Condition(Func<bool> predicate)=>     this.predicate = predicate;
    public Node.Status Process()
    {
        if(!predicate())     
            return Node.Status.Failure;

        return Node.Status.Success;
    }
}
