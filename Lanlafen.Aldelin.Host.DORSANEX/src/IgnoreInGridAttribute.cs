using System;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Leaves the reference-book field out of the grid columns (ReferenceBookController).
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class IgnoreInGridAttribute : Attribute
    {
    }
}
