/*
 * Abstract base for job edit models, holding the fields that every job kind shares: identity,
 * status, equipment, three pairs of times, technology links and attached arrays.
 * ProductionOrMaintenanceJobEditModel derives from it and adds the production and maintenance
 * parts.
 */
using System;

namespace Lanlafen.DORSANEX.Host.Contracts;

public abstract class BaseJobEditModel
{
    public long Id { get; set; }

    public string Name { get; set; }

    /// <summary>
    /// Тип  производства
    /// </summary>
    public ProductionType ProductionType { get; set; }

    public string Comment { get; set; }

    /// <summary>
    /// Статус задания
    /// </summary>
    public JobStatus Status { get; set; }

    /// <summary>
    /// Подробный статус задания.
    /// </summary>
    public SecondaryJobStatus SecondaryStatus { get; set; }

    /// <summary>
    /// Equipment, technology, version and stage each come as a nullable id paired with a display
    /// name, and nothing here keeps the two in step.
    /// </summary>
    public long? EquipmentId { get; set; }

    public string EquipmentName { get; set; }

    /// <summary>
    /// StartTime and EndTime, the Actual pair and the Adjusted pair are stored separately, and each
    /// of them may be null.
    /// </summary>
    public DateTimeOffset? StartTime { get; set; }

    public DateTimeOffset? EndTime { get; set; }

    public DateTimeOffset? ActualStart { get; set; }

    public DateTimeOffset? ActualEnd { get; set; }

    public DateTimeOffset? AdjustedStart { get; set; }

    public DateTimeOffset? AdjustedEnd { get; set; }

    public long? TechnologyId { get; set; }

    public string TechnologyName { get; set; }

    public long? TechnologyVersionId { get; set; }

    public string TechnologyVersionName { get; set; }

    public long? TechnologyStageId { get; set; }

    public string TechnologyStageName { get; set; }

    public JobDocumentLinkDto[] DocumentLinks { get; set; }

    public JobTagDto[] Tags { get; set; }

    public JobComponentReservationDto[] ComponentReservations { get; set; }
}
