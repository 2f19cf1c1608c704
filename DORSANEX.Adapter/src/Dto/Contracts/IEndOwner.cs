/*
 * Exposes a read-only, nullable end date for time-bounded records.
 */
using System;

namespace DORSANEX.Adapter.Dto.Contracts
{
    public interface IEndOwner
    {
        DateTimeOffset? EndDate { get; }
    }
}
