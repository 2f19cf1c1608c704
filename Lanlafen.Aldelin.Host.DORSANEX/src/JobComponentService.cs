/*
 * Serves job component data: read methods project technology components and reservations into DTOs
 * through the mapper's AutoMapper configuration, while write methods build, change or remove
 * JobComponentReservation entities found through Query.All. Residue is computed by matching a
 * job's reservations to its consumptions on component and batch, then subtracting the consumed
 * quantity from the reserved quantity for each reservation. Consumption needs are derived from the
 * job's components scaled by a requested quantity. Single-reservation lookups share one helper
 * that fails on a missing id.
 */
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using AutoMapper;
using AutoMapper.QueryableExtensions;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Operations with job components.
    /// </summary>
    public class JobComponentService : IJobComponentService
    {
        /// <summary>
        /// Supplies both the projection configuration for the queryable reads and the object
        /// mapping for single entities; set once by the constructor.
        /// </summary>
        private readonly IJobComponentMapper mapper;

        /// <summary>
        /// Throws InvalidOperationException when no reservation has the id, and SingleOrDefault
        /// also throws if several match; UpdateReserve and both RemoveReserve overloads rely on
        /// this instead of null checks.
        /// </summary>
        private JobComponentReservation GetReservationEntity(long reserveId) =>
            Query.All<JobComponentReservation>().SingleOrDefault(r => r.Id == reserveId)
            ?? throw new System.InvalidOperationException("Component reservation not found");

        /// <inheritdoc />
        public IQueryable<JobComponentDto> Get() => Query.All<TechnologyComponent>()
            .ProjectTo<JobComponentDto>(mapper.GetMapConfiguration());

        /// <inheritdoc />
        public IQueryable<JobComponentDto> Get(long jobId) =>
            Query.All<Job>().Where(j => j.Id == jobId)
                .Join(Query.All<TechnologyOperation>(), j => j.TechnologyStage, op => op.Stage, (_, op) => op)
                .SelectMany(op => op.Components).ProjectTo<JobComponentDto>(mapper.GetMapConfiguration());

        /// <inheritdoc />
        public IQueryable<JobComponentReservationDto> GetReserved(long jobId) =>
            Query.All<JobComponentReservation>().Where(r => r.Owner.Id == jobId)
                .ProjectTo<JobComponentReservationDto>(mapper.GetMapConfiguration());

        /// <inheritdoc />
        public IEnumerable<JobComponentResidueDto> GetResidue(long jobId) {
            var reservations = Query.All<JobComponentReservation>().Where(r => r.Owner.Id == jobId);
            var consumptions = Query.All<ComponentConsumption>().Where(r => r.Owner.Job.Id == jobId);

            // Pairs each reservation with the job's consumptions of the same component id and
            // batch; ToArray materializes the pairs so the grouping and sums below run in memory.
            var joined = reservations.LeftJoin(consumptions,
                    r => new { Component = r.Component.Id, Batch = r.Batch },
                    c => new { Component = c.Component.Id, Batch = c.Batch },
                    (r, c) => new { reserve = r, consumedQuantity = c.Quantity }).ToArray();

            // Grouping by the reservation gathers all its matched consumptions, and residue is
            // reserved minus their sum, e.g. reserved 10 with consumptions 3 and 4 gives 3;
            // reservations whose residue is 0 or less are dropped.
            return joined.GroupBy(ss => ss.reserve)
                .Select(gr => new JobComponentResidueDto {
                    Id = gr.Key.Id,
                    ComponentId = gr.Key.Component.Id,
                    Batch = gr.Key.Batch,
                    ReservedQuantity = gr.Key.Quantity,
                    ResidueQuantity = gr.Key.Quantity - gr.Select(c => c.consumedQuantity).DefaultIfEmpty(0).Sum()
                })
                .Where(r => r.ResidueQuantity > 0);
        }

        /// <inheritdoc />
        public IQueryable<JobComponentDto> GetForConsume(long jobId, decimal quantity)
            => Get(jobId).Select(m => new JobComponentDto {
                Id = m.Id,
                Component = m.Component,
                Quantity = m.Quantity * quantity
            });

        /// <inheritdoc />
        public JobComponentReservationDto CreateReserve(long jobId, string productCode, string batch, decimal quantity) {
            // The product is found by its code, and the batch is trimmed before the reservation is
            // built, so a null batch makes Trim throw.
            var job = Query.All<ProductionJob>().SingleOrDefault(j => j.Id == jobId);
            var product = Query.All<ReferenceBookOfProducts>().SingleOrDefault(pv => pv.Code == productCode);
            var reserve = new JobComponentReservation(job, product, batch.Trim(), quantity);
            return mapper.Map<JobComponentReservation, JobComponentReservationDto>(reserve);
        }

        /// <inheritdoc />
        public JobComponentReservationDto CreateReserve(long jobId, long componentId, string batch, decimal quantity) {
            var job = Query.All<ProductionJob>().SingleOrDefault(j => j.Id == jobId);
            // Same steps as the code-based overload, except the product is looked up by its id.
            var product = Query.All<ReferenceBookOfProducts>().SingleOrDefault(pv => pv.Id == componentId);
            var reserve = new JobComponentReservation(job, product, batch.Trim(), quantity);
            return mapper.Map<JobComponentReservation, JobComponentReservationDto>(reserve);
        }

        /// <inheritdoc />
        public JobComponentReservationDto UpdateReserve(long reserveId, decimal quantity) {
            var entity = GetReservationEntity(reserveId);
            // The new quantity is written as given, with no check against consumption, so
            // GetResidue may afterwards find a zero or negative residue and leave the reservation
            // out.
            entity.Quantity = quantity;
            return mapper.Map<JobComponentReservation, JobComponentReservationDto>(entity);
        }

        /// <inheritdoc />
        public void RemoveReserve(long id) => GetReservationEntity(id).Remove();

        /// <inheritdoc />
        public void RemoveReserve(long[] idList) {
            // Ids are removed one by one in array order; a missing id throws from
            // GetReservationEntity after the earlier ids have already had Remove called.
            foreach (var id in idList)
                RemoveReserve(id);
        }

        public JobComponentService(IJobComponentMapper mapper) {
            this.mapper = mapper;
        }
    }
}
