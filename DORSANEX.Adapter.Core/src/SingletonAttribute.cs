namespace DORSANEX.Adapter.Core;

/// <summary>
/// Marks a class that lives once per container, under the contract it is resolved by.
/// </summary>
[AttributeUsage(AttributeTargets.Class, Inherited = false)]
public sealed class SingletonAttribute : Attribute
{
    public Type Contract { get; set; }
}
