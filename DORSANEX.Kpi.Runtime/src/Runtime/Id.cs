/*
 * Wraps a long identifier with implicit conversions both ways, so long and Id can be used
 * interchangeably; equality, hashing and text use only IdValue.
 */
using System.Diagnostics;

namespace DORSANEX.Kpi.Runtime;

[DebuggerDisplay("Id({IdValue})")]
public struct Id
{
    /// <summary>
    /// A public mutable field, so a copy of an Id can be changed without affecting the original
    /// struct.
    /// </summary>
    public long IdValue;

    public static implicit operator Id(long v) => new Id() { IdValue = v };
    public static implicit operator long(Id v) => v.IdValue;

    public override bool Equals(object? obj)
    {
        if (obj is Id id)
        {
            return id.IdValue == this.IdValue;
        }

        return false;
    }

    public override int GetHashCode()
    {
        return IdValue.GetHashCode();
    }

    public override string? ToString()
    {
        return IdValue.ToString();
    }
}
