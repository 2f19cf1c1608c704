using System;

namespace Lanlafen.DORSANEX.Host.Localization
{
    /// <summary>
    /// Marks an entity property whose value is kept per culture in the entity's localizations; the
    /// property reads and writes the current culture's row.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class LocalizableFieldAttribute : Attribute
    {
    }
}
