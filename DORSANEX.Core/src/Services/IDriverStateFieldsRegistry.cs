/*
 * Keeps a set of field names for each driver and driver state pair, both Guids; entries are
 * invalidated singly or for a whole driver.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace DORSANEX.Core.Services;

public interface IDriverStateFieldsRegistry
{
    void AddOrUpdate(Guid driverIdentifier, Guid driverStateIdentifier, IEnumerable<string> fieldNames);
    IReadOnlySet<string> Get(Guid driverIdentifier, Guid driverStateIdentifier);
    void Invalidate(Guid driverIdentifier, Guid driverStateIdentifier);
    void InvalidateDriver(Guid driverIdentifier);
}
