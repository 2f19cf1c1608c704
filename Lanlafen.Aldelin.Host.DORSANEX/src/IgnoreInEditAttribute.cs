using System;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Leaves the reference-book field out of the editable fields (ReferenceBookService).
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class IgnoreInEditAttribute : Attribute
    {
    }
}
