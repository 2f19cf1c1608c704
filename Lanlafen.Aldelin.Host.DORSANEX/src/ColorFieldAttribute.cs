using System;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Marks a string field that holds a colour, so the editor offers a colour field type (ReferenceBookService).
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class ColorFieldAttribute : Attribute
    {
    }
}
