/*
 * Queries a job's components, reservations and residues, selects components to consume for a
 * quantity, and creates, updates or removes reservations. A reservation can name its component by
 * product code or by component id.
 */
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public interface IJobComponentService
{
    IQueryable<JobComponentDto> Get(long jobId);

    IQueryable<JobComponentDto> Get();

    IQueryable<JobComponentReservationDto> GetReserved(long jobId);

    /// <summary>
    /// Residues are typed as IEnumerable, unlike the other reads that return IQueryable.
    /// </summary>
    IEnumerable<JobComponentResidueDto> GetResidue(long jobId);

    IQueryable<JobComponentDto> GetForConsume(long jobId, decimal quantity);

    JobComponentReservationDto CreateReserve(long jobId, string componentProductCode, string batch, decimal quantity);

    JobComponentReservationDto CreateReserve(long jobId, long componentId, string batch, decimal quantity);

    JobComponentReservationDto UpdateReserve(long reserveId, decimal quantity);

    void RemoveReserve(long id);

    /// <summary>
    /// Batch overload that removes several reservations by id.
    /// </summary>
    void RemoveReserve(long[] idList);
}
