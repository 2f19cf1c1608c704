using System;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Shows the grid column as a colour.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class ColorColumnGridAttribute : ColumnGridAttribute
    {
    }
}
