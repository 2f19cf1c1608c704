/*
 * Exposes a read-only driver identifier shared by driver-bound records.
 */
using System;

namespace DORSANEX.Adapter.Dto.Contracts
{
    public interface IDriverOwner
    {
        Guid DriverId { get; }
    }
}
