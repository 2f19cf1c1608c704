/*
 * Immutable value for one work center's available interval, from Start to End.
 */
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public readonly record struct AvailablePlanningTimeSegment(long WorkCenterId, DateTimeOffset Start, DateTimeOffset End) : ITimeSegment;
