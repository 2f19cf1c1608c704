using System;
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.DORSANEX.EventManager;

/// <summary>
/// Holds an only one field value in a relatively minimal form.
/// </summary>
public interface ILighweightEventInfo
{
    /// <summary>
    /// Gets the identifier of the driver equipped with an I/O device.
    /// </summary>
    /// <value>
    /// Related driver's unique identifier.
    /// </value>
    Guid DriverIdentifier { get; }

    /// <summary>
    /// Gets a fixation time.
    /// </summary>
    /// <value>
    /// Time of fixation.
    /// </value>
    DateTimeOffset TimeStamp { get; }

    /// <summary>
    /// Gets the field value.
    /// </summary>
    /// <param name="fieldName">Field name.</param>
    /// <returns>Field value or null if the field doesn't exist.</returns>
    object GetFieldValue(string fieldName);
}
