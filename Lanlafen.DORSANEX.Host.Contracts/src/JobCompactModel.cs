using System;

namespace Lanlafen.DORSANEX.Host.Contracts;

/// <summary>
/// Compact job view. Equality and hashing use only Id, so two instances with the same Id count as
/// one in sets and dictionaries.
/// </summary>
public class JobCompactModel
{
    public long Id { get; set; }

    /// <summary>
    /// Признак импортируемого объекта
    /// </summary>
    public bool IsImported { get; set; }

    /// <summary>
    /// Третий ключ импортируемого объекта
    /// </summary>
    public string ExternalIdentifier { get; set; }

    /// <summary>
    /// Наименование (номер заказа в случае производственного задания)
    /// </summary>
    public string Name { get; set; }

    /// <summary>
    /// Тип  производства
    /// </summary>
    public ProductionType ProductionType { get; set; }

    /// <summary>
    /// Идентификатор оборудования, на котором будет выполняться задание
    /// </summary>
    public long? EquipmentId { get; set; }

    /// <summary>
    /// Наименование оборудования, на котором будет выполняться задание
    /// </summary>
    public string EquipmentName { get; set; }

    /// <summary>
    /// Плановое время начала
    /// </summary>
    public DateTimeOffset? PlannedStart { get; set; }

    /// <summary>
    /// Плановое время окончания
    /// </summary>
    public DateTimeOffset? PlannedEnd { get; set; }

    /// <summary>
    /// Время начала
    /// </summary>
    public DateTimeOffset? ActualStart { get; set; }

    /// <summary>
    /// Время окончания
    /// </summary>
    public DateTimeOffset? ActualEnd { get; set; }

    /// <summary>
    /// Статус
    /// </summary>
    public JobStatus Status { get; set; }

    /// <summary>
    /// Дополнительный статус
    /// </summary>
    public SecondaryJobStatus SecondaryStatus { get; set; }

    // PRODUCTION ONLY

    /// <summary>
    /// Запланированное количество
    /// </summary>
    public decimal PlannedQuantity { get; set; }

    /// <summary>
    /// Production-only fields; on maintenance jobs they are expected to stay null or default.
    /// </summary>
    public long? ProductVersionId { get; set; }

    public string ProductVersionName { get; set; }

    public long? TechnologyStageId { get; set; }

    public string TechnologyStageName { get; set; }

    // MAINTENANCE ONLY

    /// <summary>
    /// Тип  обслуживания
    /// </summary>
    public MaintenanceType MaintenanceType { get; set; }

    /// <summary>
    /// Причина  обслуживания
    /// </summary>
    public string MaintenanceCause { get; set; }

    /// <summary>
    /// Compares Id alone; other changed fields do not make two instances unequal.
    /// </summary>
    public override bool Equals(object obj)
    {
        return obj is JobCompactModel model && model.Id == this.Id;
    }

    /// <summary>
    /// Must stay consistent with Equals, so it hashes Id only.
    /// </summary>
    public override int GetHashCode()
    {
        return this.Id.GetHashCode();
    }
}
