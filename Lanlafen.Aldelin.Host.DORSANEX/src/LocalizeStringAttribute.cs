using System;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Marks a string property whose value is a localization key.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class LocalizeStringAttribute : Attribute
    {
    }
}
