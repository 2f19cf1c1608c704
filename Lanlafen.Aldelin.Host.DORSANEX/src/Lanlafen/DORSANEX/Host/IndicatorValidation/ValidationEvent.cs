using System;

namespace Lanlafen.DORSANEX.Host.IndicatorValidation;

/// <summary>
/// Pairs a queued validation input with the time it is sorted and aged by.
/// </summary>
public readonly record struct ValidationEvent(DateTimeOffset Timestamp, object Event);
