/*
 * Tags a log template with a fresh GUID, its creation time and a counter that Increment raises.
 */
using System;
using System.Runtime.CompilerServices;

namespace Lanlafen.DORSANEX.Common;

public class ExceptionLogReference
{
    public ExceptionLogReference(string originalTemplate)
    {
        ArgumentException.ThrowIfNullOrWhiteSpace(originalTemplate);

        Reference = Guid.NewGuid();
        FirstAppearenceTime = DateTimeOffset.Now;
        // Doubled braces leave literal named placeholders such as {reference} in the text, not
        // interpolated values.
        Template = $"{originalTemplate} [Exception reference: {{reference}}, first appearence: {{firstAppearenceTime}}, current counter: {{currentCounter}}]";
    }

    public Guid Reference { get; }

    public DateTimeOffset FirstAppearenceTime { get; }

    public string Template { get; }

    public ushort CurrentCounter { get; private set; }

    /// <summary>
    /// In an unchecked context, incrementing past 65535 wraps the counter to 0.
    /// </summary>
    public void Increment() => CurrentCounter++;
}
