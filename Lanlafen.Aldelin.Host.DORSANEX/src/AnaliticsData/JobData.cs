using System;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX.AnaliticsData;

/// <summary>
/// Job data for reports. Planned and actual periods are built from the given start and end values.
/// </summary>
public class JobData
{

    /// <summary>
    /// Same as the shorter constructor, plus the accounting order and batch. Order and Batch stay
    /// null when the shorter one is used.
    /// </summary>
    public JobData(long jobId, ProductionType productionType, string equipmentName, string inventoryNumber, string order,
        string batch, JobStatus status, StaffData createdBy, DateTime createdOn, DateTimeOffset scheduledStart, DateTimeOffset scheduledEnd, DateTimeOffset actualStart, DateTimeOffset? actualEnd) : this(jobId, productionType, equipmentName, inventoryNumber, status, createdBy, createdOn, scheduledStart, scheduledEnd, actualStart, actualEnd)
    {
        Order = order;
        Batch = batch;
    }

    public JobData(long jobId, ProductionType productionType, string equipmentName, string inventoryNumber,
        JobStatus status, StaffData createdBy, DateTime createdOn, DateTimeOffset scheduledStart, DateTimeOffset scheduledEnd, DateTimeOffset actualStart, DateTimeOffset? actualEnd)
    {
        JobId = jobId;
        ProductionType = productionType;
        Equipment = equipmentName;
        InventoryNumber = inventoryNumber;
        Status = status;
        CreatedBy = createdBy;
        // createdOn is taken to be UTC whatever its Kind, and gets a zero offset. For example,
        // 2:00 local time with Kind Local still becomes 02:00+00:00.
        CreatedOn = new DateTimeOffset(DateTime.SpecifyKind(createdOn, DateTimeKind.Utc), TimeSpan.Zero);
        // The scheduled end is always given, so the scheduled duration is end minus start.
        ScheduledPeriod = new PeriodData(scheduledStart, scheduledEnd);
        // A null actual end leaves ActualPeriod open with zero Duration.
        ActualPeriod = new PeriodData(actualStart, actualEnd);
    }

    /// <summary>
    /// Id
    /// </summary>
    public long JobId { get; }

    /// <summary>
    /// Is production technology using
    /// </summary>
    public ProductionType ProductionType { get; }

    /// <summary>
    /// Оборудование на котором выполнялось задание
    /// </summary>
    public string Equipment { get; }

    /// <summary>
    /// Инвентарный номер оборудования на котором выполнялось задание
    /// </summary>
    public string InventoryNumber { get; }

    /// <summary>
    /// Номер заказа на бухгалтерском учете
    /// </summary>
    public string Order { get; }

    /// <summary>
    /// Партия в которой выпускалась продукция
    /// </summary>
    public string Batch { get; }

    /// <summary>
    /// Статус задания
    /// </summary>
    public JobStatus Status { get; }

    /// <summary>
    /// Задание создал
    /// </summary>
    public StaffData CreatedBy { get; }

    /// <summary>
    /// Дата и время создания задания
    /// </summary>
    public DateTimeOffset CreatedOn { get; }

    /// <summary>
    /// Запланированный период задания
    /// </summary>
    public PeriodData ScheduledPeriod { get; set; }

    /// <summary>
    /// Фактический период задания
    /// </summary>
    public PeriodData ActualPeriod { get; set; }
}
