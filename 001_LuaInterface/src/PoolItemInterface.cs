/// <summary>
/// Three lifecycle hooks that a pooled object implements: despawn, initialisation and destruction.
/// </summary>
public interface PoolItemInterface
{
    // Methods
    void DoSomethingAfterDespawn();
    void InitAfterSpan();
    void Destroy();
}
