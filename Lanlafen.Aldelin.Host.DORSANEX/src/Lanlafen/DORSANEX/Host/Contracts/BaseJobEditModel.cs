/*
 * Base data for a job edit form. ProductionOrMaintenanceJobEditModel extends it and adds a
 * production or maintenance section. Linked entities are carried as a nullable id with a matching
 * name string, so a form can show the name without loading the entity.
 */
using System;

namespace Lanlafen.DORSANEX.Host.Contracts
{
    public abstract class BaseJobEditModel
    {
        public long Id { get; set; }

        public string Name { get; set; }

        public ProductionType ProductionType { get; set; }

        public string Comment { get; set; }

        public JobStatus Status { get; set; }

        public SecondaryJobStatus SecondaryStatus { get; set; }


        /// <summary>
        /// Null means no equipment is linked; EquipmentName is then expected to be empty too.
        /// </summary>
        public long? EquipmentId { get; set; }

        public string EquipmentName { get; set; }


        /// <summary>
        /// Each time is nullable, so an unset time is null rather than DateTimeOffset.MinValue.
        /// </summary>
        public DateTimeOffset? StartTime { get; set; }

        public DateTimeOffset? EndTime { get; set; }

        public DateTimeOffset? ActualStart { get; set; }

        public DateTimeOffset? ActualEnd { get; set; }


        public DateTimeOffset? AdjustedStart { get; set; }

        public DateTimeOffset? AdjustedEnd { get; set; }


        /// <summary>
        /// Technology, its version and its stage each have their own id and name pair; none of them
        /// is filled in from another.
        /// </summary>
        public long? TechnologyId { get; set; }

        public string TechnologyName { get; set; }


        public long? TechnologyVersionId { get; set; }

        public string TechnologyVersionName { get; set; }


        public long? TechnologyStageId { get; set; }

        public string TechnologyStageName { get; set; }


        /// <summary>
        /// Arrays default to null, not empty, unless the caller sets them.
        /// </summary>
        public JobDocumentLinkDto[] DocumentLinks { get; set; }

        public JobTagDto[] Tags { get; set; }

        public JobComponentReservationDto[] ComponentReservations { get; set; }
    }
}
