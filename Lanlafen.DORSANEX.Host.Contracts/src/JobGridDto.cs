using System;

namespace Lanlafen.DORSANEX.Host.Contracts;

/// <summary>
/// One grid row; IsMaintenance tells maintenance rows from production rows.
/// </summary>
[JsonExcludeTypeInfo]
public class JobGridDto
{
    /// <summary>
    /// Идентификатор задания
    /// </summary>
    public long Id { get; set; }

    /// <summary>
    /// Идентификатор оборудования
    /// </summary>
    public long? EquipmentId { get; set; }

    /// <summary>
    /// Признак, что конкретно запись - обслуживание
    /// </summary>
    public bool IsMaintenance { get; set; }

    /// <summary>
    /// Тип Производства
    /// </summary>
    public ProductionType ProductionType { get; set; }

    /// <summary>
    /// Номер заказа
    /// Только для производственного задания
    /// </summary>
    public required string Order { get; set; }

    /// <summary>
    /// Название производимого продукта
    /// Только для производственного задания
    /// </summary>
    public string ProductName { get; set; }

    /// <summary>
    /// Версия продукта
    /// Только для производственного задания
    /// </summary>
    public long? ProductVersion { get; set; }

    /// <summary>
    /// Плановое количество продукции к производству
    /// Только для производственного задания
    /// </summary>
    public decimal? PlannedCount { get; set; }

    /// <summary>
    /// Количество продукции, полученное по результатам выполнения задания (факт с произв.датчиков)
    /// </summary>
    public decimal? ActualCount { get; set; }

    /// <summary>
    /// Количество продукции, полученное по результатам выполнения задания (факт с браковочных датчиков)
    /// </summary>
    public decimal? RejectedCount { get; set; }
        
    /// <summary>
    /// Unit shared by the planned, actual and rejected counts.
    /// </summary>
    public MeasureUnitBaseModel MeasureUnit { get; set; }

    /// <summary>
    /// Наименование оборудования
    /// </summary>
    public string Equipment { get; set; }

    /// <summary>
    /// Наименование версии технологии
    /// Только для производственного задания
    /// </summary>
    public string TechnologyVersion { get; set; }

    /// <summary>
    /// Наименование стадии
    /// Только для производственного задания
    /// </summary>
    public string Stage { get; set; }

    /// <summary>
    /// Planned, actual and adjusted time pairs; any of them may be null.
    /// </summary>
    public DateTimeOffset? PlannedStart { get; set; }

    public DateTimeOffset? PlannedEnd { get; set; }

    public DateTimeOffset? ActualStart { get; set; }

    public DateTimeOffset? ActualEnd { get; set; }

    public DateTimeOffset? AdjustedStart { get; set; }

    public DateTimeOffset? AdjustedEnd { get; set; }

    public JobStatus Status { get; set; }

    public SecondaryJobStatus SecondaryStatus { get; set; }

    public bool IsImported { get; set; }

    #region Пулы

    /// <summary>
    /// Pool fields stay null when the job is not in a pool.
    /// </summary>
    public long? JobPoolId { get; set; }

    public string JobPoolName { get; set; }

    public int? JobPoolOrder { get; set; }

    /// <summary>
    /// Ближайшее время, в которое задание можно начать.
    /// </summary>
    public DateTimeOffset? StartNotEarlierThan { get; set; }

    /// <summary>
    /// Самое позднее время, в которое задание можно закончить.
    /// </summary>
    public DateTimeOffset? EndNotLaterThan { get; set; }

    #endregion
}
