/*
 * Supplies the current local and UTC time as DateTimeOffset values.
 */
using System;

namespace DORSANEX.Core.Services;

public interface IDateTimeOffsetProvider
{
    DateTimeOffset Now { get; }
    DateTimeOffset UtcNow { get; }
}
