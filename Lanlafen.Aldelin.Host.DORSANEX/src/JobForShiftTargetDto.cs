/*
 * Read-only view of a job for shift planning: identity, optional equipment and stage, an optional
 * planned window, product version and quantities in one measure unit.
 */
using System;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class JobForShiftTargetDto
    {
        public long Id { get; set; }
        public string Name { get; set; }
        public ProductionType ProductionType { get; set; }

        public long? EquipmentId { get; set; }
        public long? TechnologyStageId { get; set; }

        public DateTimeOffset? PlannedStart { get; set; }
        public DateTimeOffset? PlannedEnd { get; set; }

        public long? ProductVersionId { get; set; }
        public string ProductVersionName { get; set; }

        /// <summary>
        /// The three quantities sit side by side; nothing here derives RemainingQuantity from the
        /// others, so whoever fills the object sets all three.
        /// </summary>
        public decimal PlannedQuantity { get; set; }
        public decimal UsedInOtherPlansQuantity { get; set; }
        public decimal RemainingQuantity { get; set; }
        public MeasureUnitBaseModel MeasureUnit { get; set; }
    }
}
