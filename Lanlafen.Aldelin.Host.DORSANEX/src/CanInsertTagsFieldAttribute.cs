using System;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Marks a text field into which tags can be inserted (ReferenceBookService).
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class CanInsertTagsFieldAttribute : Attribute
    {
    }
}
