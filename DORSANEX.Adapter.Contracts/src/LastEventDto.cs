using System;

namespace DORSANEX.Adapter.Contracts;

/// <summary>
/// Last event ready time
/// </summary>
/// <param name="DriverStateIdentifier">Driver state identifier</param>
/// <param name="LastEventTimestamp">Last event timestamp</param>
public record LastEventDto(Guid DriverStateIdentifier, DateTimeOffset LastEventTimestamp);
