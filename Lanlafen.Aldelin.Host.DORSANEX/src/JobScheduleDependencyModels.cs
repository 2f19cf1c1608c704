/*
 * Shapes jobs into two kinds of views: a flat view of a job in a dependency, and titled snapshots
 * of a maintenance or production job. Each snapshot class copies fields from its domain job in its
 * public constructor. Enum values become text through GetName, and missing operators, equipment or
 * quantities become null, empty text or zero. Each snapshot class also has a lazily created,
 * shared Empty instance built by a private constructor that sets its text fields to empty text.
 */
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  /// <summary>
  /// Name is required, so object initializers must set it. Start and End stay null when unset.
  /// </summary>
  public class JobDependencyViewModel
  {
    public long Id { get; set; }
    public required string Name { get; set; }
    public string ProductionItem { get; set; }
    public decimal PlannedQuantity { get; set; }
    public decimal ActualQuantity { get; set; }
    public MeasureUnitBaseModel MeasureUnit { get; set; }

    public string Equipment { get; set; }

    public DateTimeOffset? Start { get; set; }

    public DateTimeOffset? End { get; set; }
    public JobStatus Status { get; set; }
    public SecondaryJobStatus SecondaryStatus { get; set; }
  }

  [Title("title_maintenanceJob")]
  public class MaintenanceForSignal
  {
    private static MaintenanceForSignal empty;
    /// <summary>
    /// The first read creates the instance and every later read returns that same object, so
    /// changes to its settable properties are seen by all callers.
    /// </summary>
    public static MaintenanceForSignal Empty => empty ??= new MaintenanceForSignal();
    /// <summary>
    /// Status, EquipmentName and both operator names start as empty text, but the public
    /// constructor overwrites them.
    /// </summary>
    [Title("title_status")] public string Status { get; set; } = string.Empty;

    [Title("title_equipment")] public string EquipmentName { get; set; } = string.Empty;

    [Title("title_scheduledStart")] public DateTimeOffset? ScheduledStart { get; set; }

    [Title("title_scheduledEnd")] public DateTimeOffset? ScheduledEnd { get; set; }

    [Title("title_actualStart")] public DateTimeOffset? ActualStart { get; set; }

    [Title("title_actualEnd")] public DateTimeOffset? ActualEnd { get; set; }

    [Title("title_startOperator")] public string StartOperator { get; set; } = "";

    [Title("title_endOperator")] public string EndOperator { get; set; } = "";

    [Title("title_externalIdentifier")] public string ExternalIdentifier { get; set; }

    [Title("title_description")] public string Description { get; set; }

    [Title("title_comment")]
    public string Comment { get; set; }

    [Title("title_maintenanceType")] public string Type { get; set; }

    [Title("title_reason")] public string Reason { get; set; }

    /// <summary>
    /// Gives the Empty instance empty text for identifier, description and comment. Type and Reason
    /// stay null, and all dates stay unset.
    /// </summary>
    private MaintenanceForSignal()
    {
      ExternalIdentifier = "";
      Description = "";
      Comment = "";
    }

    /// <summary>
    /// The argument is not checked, so a null job throws NullReferenceException on first access.
    /// Reason is taken from the job's Cause.
    /// </summary>
    public MaintenanceForSignal(MaintenanceJob maintenance)
    {
      ExternalIdentifier = maintenance.ExternalIdentifier;
      Type = maintenance.Type.GetName();
      Reason = maintenance.Cause;
      Description = maintenance.Description;
      Comment = maintenance.Comment;
      Status = maintenance.Status.GetName();
      // A job without equipment, or with an unnamed one, gives empty text rather than null.
      EquipmentName = maintenance.Equipment?.Name ?? "";
      ScheduledStart = maintenance.PlannedStart;
      ScheduledEnd = maintenance.PlannedEnd;
      ActualStart = maintenance.ActualStart;
      ActualEnd = maintenance.ActualEnd;
      // A missing operator leaves null here, replacing the empty-text initializer.
      StartOperator = maintenance.StartOperator?.DisplayName;
      EndOperator = maintenance.EndOperator?.DisplayName;
    }
  }

  [Title("title_productionJob")]
  public class ProductionJobForSignal
  {
    private static ProductionJobForSignal empty;
    /// <summary>
    /// Created on first read and shared afterwards, like MaintenanceForSignal.Empty.
    /// </summary>
    public static ProductionJobForSignal Empty => empty ??= new ProductionJobForSignal();
    [Title("title_order")] public string Order { get; set; } = string.Empty;

    [Title("title_batchNumber")]
    public string BatchNumber { get; set; } = string.Empty;

    [Title("title_scheduledQuantity")] public decimal ScheduledQuantity { get; set; } 

    [Title("title_productionType")]
    public string ProductionType { get; set; } = string.Empty;

    [Title("title_productCode")]
    public string ProductCode { get; set; } = string.Empty;

    [Title("title_productName")]
    public string ProductName { get; set; } = string.Empty;

    [Title("title_technologyName")] public string TechnologyVersionName { get; set; } = string.Empty;

    [Title("title_technologyStage")] public string TechnologyStage { get; set; } = string.Empty;

    [Title("title_status")] public string Status { get; set; } = string.Empty;

    [Title("title_equipment")] public string EquipmentName { get; set; } = string.Empty;

    [Title("title_scheduledStart")] public DateTimeOffset? ScheduledStart { get; set; }

    [Title("title_scheduledEnd")] public DateTimeOffset? ScheduledEnd { get; set; }

    [Title("title_actualStart")] public DateTimeOffset? ActualStart { get; set; }

    [Title("title_actualEnd")] public DateTimeOffset? ActualEnd { get; set; }

    [Title("title_actualAccepted")] public decimal ActualAccepted { get; set; } 

    [Title("title_actualUndefined")] public decimal ActualUndefined { get; set; } 

    [Title("title_actualRejected")] public decimal ActualRejected { get; set; } 

    [Title("title_startOperator")] public string StartOperator { get; set; } = "";

    [Title("title_endOperator")] public string EndOperator { get; set; } = "";

    [Title("title_externalIdentifier")] public string ExternalIdentifier { get; set; }

    [Title("title_description")] public string Description { get; set; }

    [Title("title_comment")]
    public string Comment { get; set; }

    /// <summary>
    /// The Empty instance shows a fixed text in Order in place of an order name, with an empty
    /// identifier, description and comment and zero quantities.
    /// </summary>
    private ProductionJobForSignal()
    {
      ExternalIdentifier = "";
      Description = "";
      Comment = "";
      Order = "Нет активного заказа";
    }

    /// <summary>
    /// The argument is not checked. ProductVersion and TechnologyStage may be null, but when they
    /// are present, their Product and TechnologyVersion are dereferenced directly.
    /// </summary>
    public ProductionJobForSignal(ProductionJob production)
    {
      ExternalIdentifier = production.ExternalIdentifier;
      Description = production.Description;
      Comment = production.Comment;
      Order = production.Name;
      BatchNumber = production.BatchNumber;
      // A job with no product version gives empty text for both code and name.
      ProductCode = production.ProductVersion?.Product.Code ?? "";
      ProductName = production.ProductVersion?.Product.Name ?? "";
      TechnologyVersionName = production.TechnologyStage?.TechnologyVersion.Name ?? "";
      // The stage's Order value as text, or empty text when the job has no stage.
      TechnologyStage = production.TechnologyStage?.Order.ToString() ?? "";
      ScheduledQuantity= production.PlannedCount;
      ProductionType = production.ProductionType.GetName();
      Status = production.Status.GetName();
      EquipmentName = production.Equipment?.Name ?? "";
      ScheduledStart = production.PlannedStart;
      ScheduledEnd = production.PlannedEnd;
      ActualStart = production.ActualStart;
      ActualEnd = production.ActualEnd;
      // When the job has no actual quantity, all three actual counts read 0 rather than null.
      ActualAccepted = production.ActualQuantity?.Accepted ?? 0;
      ActualUndefined = production.ActualQuantity?.Undefined ?? 0;
      ActualRejected = production.ActualQuantity?.Rejected ?? 0;
      // As in the maintenance snapshot, a missing operator yields null.
      StartOperator =  production.StartOperator?.DisplayName;
      EndOperator = production.EndOperator?.DisplayName;
    }


  }
}
