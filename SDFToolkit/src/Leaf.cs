/// <summary>
/// Behaviour-tree leaf returning its IStrategy's Process result; GetStrategy&lt;T&gt; casts the
/// strategy and throws when the type differs.
/// </summary>
public class Leaf : Node {
    readonly IStrategy strategy;

    public Leaf(IStrategy strategy) {
        this.strategy = strategy;
    }

    //调用策略执行
    public override Status Process() {
        return strategy.Process();
    }

    public IStrategy GetStrategy() {
        return strategy;
    }

    public T GetStrategy<T>() where T : IStrategy {
        return (T) strategy;
    }
}
