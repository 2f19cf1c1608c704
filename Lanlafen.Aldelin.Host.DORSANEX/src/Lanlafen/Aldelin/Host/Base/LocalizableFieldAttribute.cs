using System;

namespace Lanlafen.Aldelin.Host.Base;

/// <summary>
/// Marks an entity property whose value is kept per culture in the entity's localizations: the
/// property reads and writes the current culture's row. ReferenceBookService, TitleService and
/// EntityLocalizationInitializer look for it here.
/// </summary>
[AttributeUsage(AttributeTargets.Property)]
public class LocalizableFieldAttribute : Attribute
{
}
