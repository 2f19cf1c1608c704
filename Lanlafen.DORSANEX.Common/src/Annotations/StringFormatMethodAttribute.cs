using System;

namespace Lanlafen.DORSANEX.Common.Annotations;

/// <summary>
/// Indicates that the marked method builds string by <a href="https://msdn.microsoft.com/en-us/library/system.string.format.aspx">format</a> pattern.
/// </summary>
public sealed class StringFormatMethodAttribute : Attribute
{
    /// <summary>
    /// Specifies which parameter of an annotated method should be treated as format-string
    /// </summary>
    public string FormatParameterName { get; }

    /// <summary>
    /// Stores the name of the parameter that holds the format string.
    /// </summary>
    public StringFormatMethodAttribute(string formatParameterName)
    {
        FormatParameterName = formatParameterName;
    }
}
