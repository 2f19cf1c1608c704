using System;

namespace Lanlafen.Aldelin.Host.Base;

/// <summary>
/// Marks an enum member that selection lists leave out.
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
public class IgnoreSelectionAttribute : Attribute
{
}
