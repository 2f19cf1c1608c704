/*
 * Exposes a read-only event identifier, as a Guid, for records.
 */
using System;

namespace DORSANEX.Adapter.Dto.Contracts
{
    public interface IEventIdOwner
    {
        Guid EventId { get; }
    }
}
