/*
 * Supplies the current local and UTC time from the system clock.
 */
using System;

namespace DORSANEX.Core.Services;

public class DateTimeOffsetProvider : IDateTimeOffsetProvider
{
    public DateTimeOffset Now => DateTimeOffset.Now;
    public DateTimeOffset UtcNow => DateTimeOffset.UtcNow;
}
