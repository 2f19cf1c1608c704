/*
 * Immutable pair of security mode and name, both required to be non-blank. Equality and hash code
 * use both strings, compared ordinally and case-sensitively, so equal pairs match as dictionary
 * keys or in sets.
 */
namespace DORSANEX.Interface.OPCUA.Contracts.Dto;

public class SecurityPolicy
{
    public string SecurityMode { get; }

    public string Name { get; }

    public SecurityPolicy(string securityMode, string name)
    {
        ArgumentException.ThrowIfNullOrWhiteSpace(securityMode);
        ArgumentException.ThrowIfNullOrWhiteSpace(name);

        SecurityMode = securityMode;
        Name = name;
    }

    public override int GetHashCode()
    {
        return HashCode.Combine(SecurityMode, Name);
    }

    public override bool Equals(object? obj)
    {
        // Reference comparison, since == is not overloaded here; it is a shortcut for the same
        // instance.
        if (this == obj)
        {
            return true;
        }

        if (obj is not SecurityPolicy item)
        {
            return false;
        }

        return item.SecurityMode == SecurityMode && item.Name == Name;
    }
}
