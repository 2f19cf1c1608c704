/*
 * Defines the data shapes for jobs: a full job card, a grid row, a compact model, state and
 * progress snapshots, and the smaller objects a card refers to. JobCardDto is the root of a tree.
 * Its optional members point to maintenance, pool, production, documentation, postponement and
 * duration objects, and production points on to underproduction info and its reason. Members
 * marked required must be set in every object initializer, and the compiler checks this where each
 * object is built. The only behaviour is JobCompactModel's Id-based equality and
 * JobDocumentLinkDto's member-wise copy constructor.
 */
using System;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace Lanlafen.DORSANEX.Host.Contracts
{
    /// <summary>
    /// Describes common job card.
    /// </summary>
    [JsonExcludeTypeInfo()]
    public class JobCardDto
    {
        public required long Id { get; set; }

        /// <summary>
        /// An int, unlike the long Id; in C# a required nullable date still has to be assigned
        /// explicitly.
        /// </summary>
        public required int VersionId { get; set; }

        public required string Name { get; set; }

        public required ProductionType ProductionType { get; set; }

        public required JobStatus Status { get; set; }

        public required SecondaryJobStatus SecondaryStatus { get; set; }

        public required IdNameModel WorkCenter { get; set; }

        /// <summary>
        /// Because this is required on a nullable type, the initializer must name the member but
        /// may still give it null. For example, PlannedStart = null compiles, while leaving
        /// PlannedStart out does not.
        /// </summary>
        public required DateTimeOffset? PlannedStart { get; set; }

        public required DateTimeOffset? PlannedEnd { get; set; }

        public required DateTimeOffset? ActualStart { get; set; }

        public required DateTimeOffset? ActualEnd { get; set; }

        /// <summary>
        /// Description and ExternalIdentifier are not required, so they stay null when an
        /// initializer leaves them out. Comment, by contrast, must be assigned.
        /// </summary>
        public string Description { get; set; }

        public required string Comment { get; set; }

        public required bool IsImported { get; set; }

        public string ExternalIdentifier { get; set; }

        /// <summary>
        /// Defaults to an empty array, so readers can enumerate Tags without a null check, unlike
        /// the edit model.
        /// </summary>
        public JobTagDto[] Tags { get; set; } = Array.Empty<JobTagDto>();


        /// <summary>
        /// Unlike Tags, these nested objects have no default. Each one stays null unless it is set,
        /// so readers must check each before use.
        /// </summary>
        public JobHasDocumentationDto HasDocumentation { get; set; }

        public JobCardPoolInfoDto PoolInfo { get; set; }

        public CurrentJobRunPeriodDto CurrentRunPeriod { get; set; }

        public JobCardProductionDto Production { get; set; }

        public JobCardMaintenanceDto Maintenance { get; set; }

        public PersonnelInfoDto EndOperator { get; set; }

        public JobPostponeInfo Postpone { get; set; }


        /// <summary>
        /// The durations are doubles whose unit is set by the code that fills them.
        /// </summary>
        public JobRunPeriodsDurationInfo RunPeriodsDuration { get; set; }
    }

    [JsonExcludeTypeInfo()]
    public class JobCardMaintenanceDto
    {
        /// <summary>
        /// All three maintenance members are required, so a JobCardMaintenanceDto cannot be built
        /// without a type, a cause and a mode.
        /// </summary>
        public required MaintenanceType Type { get; set; }

        public required string Cause { get; set; }

        public required MaintenancePeriodMode Mode { get; set; }
    }

    [JsonExcludeTypeInfo()]
    public class JobCardPoolInfoDto
    {
        public required long Id { get; set; }

        public required string Name { get; set; }

        public required int Order { get; set; }

        public required long[] WorkCenterIds { get; set; }
    }

    [JsonExcludeTypeInfo()]
    public class JobCardProductionDto
    {
        public required decimal PlannedCount { get; set; }

        public required string ProductName { get; set; }

        public required string ProductCode { get; set; }

        public required string MeasureUnit { get; set; }

        public required QuantityModel Quantity { get; set; }

        /// <summary>
        /// Underproduction is the only optional member of the production block, and it is null when
        /// an initializer leaves it out.
        /// </summary>
        public JobUnderproductionInfo Underproduction { get; set; }
    }

    /// <summary>
    /// Equality and hash code use only Id, so two instances with different contents but the same Id
    /// count as duplicates in sets and dictionaries.
    /// </summary>
    public class JobCompactModel
    {
        /// <summary>
        /// Id is the sole input to Equals and GetHashCode. Changing Id while an instance sits in a
        /// HashSet or is a dictionary key changes its hash, so later lookups will miss it.
        /// </summary>
        public long Id { get; set; }

        public bool IsImported { get; set; }

        public string ExternalIdentifier { get; set; }

        public string Name { get; set; }

        public ProductionType ProductionType { get; set; }

        /// <summary>
        /// The equipment, product version and technology stage ids are nullable longs, kept next to
        /// their display names.
        /// </summary>
        public long? EquipmentId { get; set; }

        public string EquipmentName { get; set; }

        public DateTimeOffset? PlannedStart { get; set; }

        public DateTimeOffset? PlannedEnd { get; set; }

        public DateTimeOffset? ActualStart { get; set; }

        public DateTimeOffset? ActualEnd { get; set; }

        public JobStatus Status { get; set; }

        public SecondaryJobStatus SecondaryStatus { get; set; }

        public decimal PlannedQuantity { get; set; }

        public long? ProductVersionId { get; set; }

        public string ProductVersionName { get; set; }

        public long? TechnologyStageId { get; set; }

        public string TechnologyStageName { get; set; }

        public MaintenanceType MaintenanceType { get; set; }

        public string MaintenanceCause { get; set; }

        /// <summary>
        /// Equals must stay consistent with GetHashCode; both depend only on Id.
        /// </summary>
        public override bool Equals(object obj) => obj is JobCompactModel editModel && editModel.Id == Id;

        /// <summary>
        /// Two models with Id 7 but different Names compare equal and share a hash. Adding the
        /// second one to a HashSet therefore returns false. Equals returns false for null, and it
        /// also returns false for any object that is not a JobCompactModel, because the pattern
        /// match fails.
        /// </summary>
        public override int GetHashCode() => Id.GetHashCode();
    }

    public class JobDocumentLinkDto
    {
        /// <summary>
        /// Declaring the copy constructor removes the implicit parameterless one. This explicit
        /// constructor keeps new JobDocumentLinkDto() and object initializers compiling.
        /// </summary>
        public JobDocumentLinkDto()
        {
        }

        /// <summary>
        /// Copy constructor; all three members are value types or strings, so the copy shares no
        /// mutable state with the source.
        /// </summary>
        public JobDocumentLinkDto(JobDocumentLinkDto other)
        {
            // other must not be null, because this first member access would throw a
            // NullReferenceException.
            Id = other.Id;
            DocumentType = other.DocumentType;
            Link = other.Link;
        }

        public long Id { get; set; }

        public DocumentLinkType DocumentType { get; set; }

        public string Link { get; set; }
    }

    [JsonExcludeTypeInfo()]
    public class JobGridDto
    {
        public long Id { get; set; }

        public long? EquipmentId { get; set; }

        public bool IsMaintenance { get; set; }

        public ProductionType ProductionType { get; set; }

        /// <summary>
        /// Order is required, although the other production fields on the grid row are optional.
        /// </summary>
        public required string Order { get; set; }

        public string ProductName { get; set; }

        public long? ProductVersion { get; set; }

        /// <summary>
        /// The counts are nullable decimals, so null stays distinct from a count of zero.
        /// </summary>
        public decimal? PlannedCount { get; set; }

        public decimal? ActualCount { get; set; }

        public decimal? RejectedCount { get; set; }

        public MeasureUnitBaseModel MeasureUnit { get; set; }

        public string Equipment { get; set; }

        public string TechnologyVersion { get; set; }

        public string Stage { get; set; }

        public DateTimeOffset? PlannedStart { get; set; }

        public DateTimeOffset? PlannedEnd { get; set; }

        public DateTimeOffset? ActualStart { get; set; }

        public DateTimeOffset? ActualEnd { get; set; }

        public DateTimeOffset? AdjustedStart { get; set; }

        public DateTimeOffset? AdjustedEnd { get; set; }

        public JobStatus Status { get; set; }

        public SecondaryJobStatus SecondaryStatus { get; set; }

        public bool IsImported { get; set; }

        public long? JobPoolId { get; set; }

        public string JobPoolName { get; set; }

        public int? JobPoolOrder { get; set; }

        public DateTimeOffset? StartNotEarlierThan { get; set; }

        public DateTimeOffset? EndNotLaterThan { get; set; }
    }

    [JsonExcludeTypeInfo()]
    public class JobHasDocumentationDto
    {
        /// <summary>
        /// Every flag defaults to false, so an instance built without an initializer reports no
        /// documentation of any kind.
        /// </summary>
        public bool DesignDocumentation { get; set; }

        public bool TechnicalDocumentation { get; set; }

        public bool ControlProgram { get; set; }

        public bool AdjustmentMap { get; set; }
    }

    [JsonExcludeTypeInfo]
    public class JobOperationRunSuspendReasonDto
    {
        /// <summary>
        /// JobOperationRunSuspendReasonDto and JobUnderproductionReasonDto have the same three
        /// members but are separate types, so one cannot be assigned where the other is expected.
        /// </summary>
        public required long Id { get; set; }

        public required string Name { get; set; }

        public required string Color { get; set; }
    }

    public class JobPostponeInfo
    {
        public required JobOperationRunSuspendReasonDto Reason { get; set; }

        public required string Comment { get; set; }

        public required PersonnelInfoDto ApprovedBy { get; set; }

        public required PersonnelInfoDto PostponedBy { get; set; }

        /// <summary>
        /// PostponedAt is a required non-nullable DateTimeOffset, so every postponement carries a
        /// timestamp. This differs from the nullable dates on the job card.
        /// </summary>
        public required DateTimeOffset PostponedAt { get; set; }
    }

    [JsonExcludeTypeInfo()]
    public class JobRunPeriodsDurationInfo
    {
        /// <summary>
        /// Both durations default to 0 when they are not set.
        /// </summary>
        public double Running { get; set; }

        public double Suspended { get; set; }
    }

    [JsonExcludeTypeInfo()]
    public class JobStateDto
    {
        /// <summary>
        /// None of these members is required. An object built with no initializer has Id and
        /// WorkCenterId equal to 0, and each enum holds its zero value.
        /// </summary>
        public long Id { get; set; }

        public long WorkCenterId { get; set; }

        public JobStatus JobStatus { get; set; }

        public SecondaryJobStatus SecondaryJobStatus { get; set; }

        public ProductionType ProductionType { get; set; }
    }


    /// <summary>
    /// Progress is a plain int and the class sets no range on it.
    /// </summary>
    public class JobsUpdatingProgress
    {
        /// <summary>
        /// A new instance reports IsUpdating as false and Progress as 0 until these are set.
        /// </summary>
        public bool IsUpdating { get; set; }

        public int Progress { get; set; }
    }

    [JsonExcludeTypeInfo()]
    public class JobTagDto
    {
        public required long Id { get; set; }

        public required string Name { get; set; }

        /// <summary>
        /// Text is the only member of a tag that an initializer may leave out.
        /// </summary>
        public string Text { get; set; }

        public required string Icon { get; set; }

        public required string Color { get; set; }
    }

    public class JobUnderproductionInfo
    {
        /// <summary>
        /// All three members are required, so an underproduction record always names a reason, a
        /// comment and an approver.
        /// </summary>
        public required JobUnderproductionReasonDto Reason { get; set; }

        public required string Comment { get; set; }

        public required PersonnelInfoDto ApprovedBy { get; set; }
    }

    [JsonExcludeTypeInfo]
    public class JobUnderproductionReasonDto
    {
        public required long Id { get; set; }

        public required string Name { get; set; }

        public required string Color { get; set; }
    }
}
