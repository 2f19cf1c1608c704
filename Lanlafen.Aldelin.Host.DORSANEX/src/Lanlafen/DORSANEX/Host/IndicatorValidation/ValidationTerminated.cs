/*
 * Both properties are required and init-only, so they are fixed once the object is created.
 */
using System;

namespace Lanlafen.DORSANEX.Host.IndicatorValidation;

public class ValidationTerminated
{
    public required long IndicatorId { get; init; }
    public required DateTimeOffset Timestamp { get; init; }
}
