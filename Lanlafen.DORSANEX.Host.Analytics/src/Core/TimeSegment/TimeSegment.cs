using System;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.DORSANEX.Host.Analytics.Core.TimeSegment;

/// <summary>
/// Represents a time segment with a start and end date.
/// </summary>
public readonly record struct TimeSegment(DateTimeOffset Start, DateTimeOffset End) : ITimeSegment;
