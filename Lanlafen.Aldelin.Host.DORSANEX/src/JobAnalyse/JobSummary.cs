/*
 * Shapes the summary of one job. It covers the job's identity, channel and equipment, its planned,
 * actual and adjusted times and its statuses. It also holds the reasons and approvals, attached
 * files and links, and production and maintenance details. JobSummary points to
 * JobSummaryProduction, which in turn points to a product and a technology, and to
 * JobSummaryMaintenance. Postpone and underproduction reasons reuse the Reason class.
 */
using System;
using System.Collections.Generic;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX.JobAnalyse
{
    [JsonExcludeTypeInfo]
    public class JobSummary
    {
        public long Id { get; set; }

        public string Name { get; set; }
        public ProductionType ProductionType { get; set; }

        public string EquipmentName { get; set; }
        public long? EquipmentId { get; set; }

        /// <summary>
        /// All the planned, actual and adjusted times may be null, while PlannedDuration is always
        /// a number.
        /// </summary>
        public DateTimeOffset? PlannedStart { get; set; }

        public DateTimeOffset? PlannedEnd { get; set; }

        public DateTimeOffset? ActualStart { get; set; }

        public DateTimeOffset? ActualEnd { get; set; }

        public DateTimeOffset? AdjustedStart { get; set; }
        public DateTimeOffset? AdjustedEnd { get; set; }

        /// <summary>
        /// В минутах
        /// </summary>
        public double PlannedDuration { get; set; }

        /// <summary>
        /// В минутах
        /// </summary>
        public double? ActualDuration { get; set; }

        public JobStatus Status { get; set; }

        public SecondaryJobStatus SecondaryStatus { get; set; }

        public string Comment { get; set; }

        public string Description { get; set; }

        public string ExternalIdentifier { get; set; }

        public Reason PostponeReason { get; set; }

        public Reason UnderproductionReason { get; set; }

        public string UnorderedStartApprovedByUser { get; set; }

        public string UnfinishedCompletionApprovedByUser { get; set; }

        /// <summary>
        /// Because these collections are typed as IEnumerable, a lazy sequence assigned here is
        /// evaluated again on every pass over it, for example each time it is serialized.
        /// </summary>
        public IEnumerable<OvertimeReasonDuration> OvertimeReasonDurations { get; set; }

        public IEnumerable<MediaFile> MediaFiles { get; set; }

        public IEnumerable<DocumentLink> DocumentLinks { get; set; }

        public JobSummaryProduction Production { get; set; }

        public JobSummaryMaintenance Maintenance { get; set; }

        public string ChannelName { get; set; }
    }

    [JsonExcludeTypeInfo]
    public class JobSummaryMaintenance
    {
        public MaintenanceType Type { get; set; }

        public string Cause { get; set; }
    }

    public class JobSummaryProduct
    {
        public long ProductId { get; set; }

        public string ProductName { get; set; }

        public int ProductVersion { get; set; }
    }

    public class JobSummaryProduction
    {
        /// <summary>
        /// Planned output is a plain decimal, while actual output uses QuantityModel.
        /// </summary>
        public decimal PlannedQuantity { get; set; }

        public QuantityModel ActualQuantity { get; set; }

        public JobSummaryProduct Product { get; set; }

        public JobSummaryTechnology Technology { get; set; }
    }

    public class JobSummaryTechnology
    {
        public long TechnologyId { get; set; }

        public string TechnologyName { get; set; }

        public int TechnologyVersion { get; set; }

        public string TechnologyStageName { get; set; }
    }
}
