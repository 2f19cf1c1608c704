using System;

namespace Lanlafen.Aldelin.Host.Base;

/// <summary>
/// Marks an entity property whose value the change history records.
/// </summary>
[AttributeUsage(AttributeTargets.Property)]
public class HistoryFieldAttribute : Attribute
{
}
