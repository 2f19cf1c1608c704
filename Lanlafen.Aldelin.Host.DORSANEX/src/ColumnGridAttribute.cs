using System;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Base of the grid column attributes; GridColumnService records the name of each one on the
    /// column it builds.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public abstract class ColumnGridAttribute : Attribute
    {
    }
}
