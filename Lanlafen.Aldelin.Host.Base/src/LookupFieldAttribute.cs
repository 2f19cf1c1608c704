using System;

namespace Lanlafen.Aldelin.Host.Base;

/// <summary>
/// Specify if field is lookup
/// </summary>
[AttributeUsage(AttributeTargets.Property)]
public class LookupFieldAttribute : Attribute
    {
    /// <summary>
    /// Takes no arguments; the attribute is only a marker.
    /// </summary>
    public LookupFieldAttribute()
        {
        }
    }
