/*
 * Marks a type that exposes a single DateTimeOffset Timestamp.
 */
#pragma warning disable 1591

using System;

namespace Lanlafen.DORSANEX.Host.Contracts;

public interface ITimePoint
{
    DateTimeOffset Timestamp { get; }
}
