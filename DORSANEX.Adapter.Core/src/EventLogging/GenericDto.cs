/*
 * Property bag DTO for event-log entities: fixed driver, event, time and number fields plus a
 * dictionary of entity-specific values keyed by property name. The generic subclass adds no
 * members; it gives each entity type its own DTO type for Add<> commands and map setups.
 */
using System;
using System.Collections.Generic;
using DORSANEX.Adapter.Dto.Contracts;
using DORSANEX.Core.Contracts;
using Lanlafen.Aldelin.Host.DORSANEX;

#pragma warning disable SA1649 // File name should match first type name
#pragma warning disable CA1710 // Identifiers should have correct suffix

namespace DORSANEX.Adapter.Core.EventLogging;

public class GenericDto<TEntity> : GenericDto 
    where TEntity:EventLogBase
{

}

public class GenericDto
    : IDriverDeviceClass, IDriverDeviceNumber, IDriverOwner, IIdContainer
{
    private Dictionary<string, object?> genericValues = new Dictionary<string, object?>();
    public Guid DriverId { get; set; }
    public Guid EventId { get; set; }
    public DateTimeOffset TimeStamp { get; set; }
    public long Id { get; private set; }
    public Lanlafen.DORSANEX.Contracts.DriverDeviceClass Class { get; set; }
    public int Number { get; set; }

    public object? this[string index]
    {
        // Throws KeyNotFoundException for a key never set; use TryGetValue when a value may be
        // absent.
        get => genericValues[index];
        set => genericValues[index] = value;
    }
    public bool TryGetValue(string key, out object? value) => genericValues.TryGetValue(key, out value);
}

#pragma warning restore CA1710 // Identifiers should have correct suffix
#pragma warning restore SA1649 // File name should match first type name
