/*
 * Builds one monitoring row per available equipment, sorted by equipment name, for a set of
 * equipment ids. The service first loads all data in bulk for the whole id set: machine states,
 * the last completed job per equipment, active jobs with their operator names, and current control
 * program records. It then fills each row with a single pass over the models. Department aggregate
 * names are cached in a local dictionary, so each distinct department is queried once. Each row
 * holds its active jobs as nested JobInfoModel entries.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using DORSANEX.Core.Localization;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX.JobEquipmentMonitoring;

[JsonExcludeTypeInfo]
public class JobEquipmentMonitoringModel
{
  public long EquipmentId { get; set; }

  public string EquipmentName { get; set; }

  /// <summary>
  /// Holds -1 instead of 0 when the equipment has no department, so the aggregate-name lookup skips
  /// it.
  /// </summary>
  public long DepartmentId { get; set; }

  public string DepartmentName { get; set; }

  /// <summary>
  /// Set only for rows with a positive DepartmentId; otherwise it stays null.
  /// </summary>
  public string AggregateDepartmentName { get; set; }

  /// <summary>
  /// Falls back to the enum's zero value when no current state is returned for the equipment.
  /// </summary>
  public MachineStateType CurrentMachineStateType { get; set; }

  public string ProgramName { get; set; }

  public ProgramTextCheckResult ProgramTextCheckResult { get; set; }

  /// <summary>
  /// Null when the equipment has no completed job.
  /// </summary>
  public ProductionType? ProductionType { get; set; }

  public JobInfoModel[] JobInfos { get; set; }

  public bool AllowUnknownOutput { get; set; }
}

public class JobEquipmentMonitoringService
{
  private readonly IJobService jobService;
  private readonly EquipmentSummaryService equipmentSummaryService;
  private readonly DorsanexSettings dorsanexSettings;
  private readonly ControlProgramDataService controlProgramDataService;
  private readonly IEquipmentDataService equipmentDataService;
  private readonly ILocalizationService localizer;

  public JobEquipmentMonitoringModel[] GetJobEquipmentMonitoringData(long[] equipmentIds)
  {
    var equipments = equipmentDataService.GetAvailableEquipments<EquipmentThinModel>(equipmentIds).ToArray();

    // Rows keep this name order in the returned array, because later steps only update the
    // existing objects.
    var jobEquipmentMonitoringModels = equipments.OrderBy(c => c.Name)
      .Select(c => new JobEquipmentMonitoringModel
      {
        EquipmentId = c.Id,
        EquipmentName = c.Name,
        DepartmentId = c.DepartmentId == 0 ? -1 : c.DepartmentId,
        DepartmentName = c.DepartmentName
      }).ToArray();

    // Caches names by department id. For example, three equipments in department 5 cause one
    // GetAggregateDepartmentName call, and the other two rows reuse the cached value.
    var aggregateDepartmentsDict = new Dictionary<long, string>();
    foreach (var jobEquipmentMonitoringModel in jobEquipmentMonitoringModels)
    {
      if (jobEquipmentMonitoringModel.DepartmentId > 0)
      {
        if (aggregateDepartmentsDict.TryGetValue(jobEquipmentMonitoringModel.DepartmentId, out var aggregateDepartmentName))
        {
          jobEquipmentMonitoringModel.AggregateDepartmentName = aggregateDepartmentName;
        }
        else
        {
          aggregateDepartmentName = GetAggregateDepartmentName(jobEquipmentMonitoringModel.DepartmentId);
          aggregateDepartmentsDict[jobEquipmentMonitoringModel.DepartmentId] = aggregateDepartmentName;
          jobEquipmentMonitoringModel.AggregateDepartmentName = aggregateDepartmentName;
        }
      }
    }

    // ToDictionary throws if the service returns the same equipment id twice.
    var machineStatesDict = equipmentSummaryService.GetCurrentStateType(equipmentIds).ToDictionary(c => c.Item1, c => c.Item2);

    // When false, undefined output counts as accepted in each job's ActualQuantity.
    var partlyAcceptedEnabled = dorsanexSettings.AllowUnknownOutput.Value;

    // Only completed jobs are used, and the one with the latest ActualStart wins for each
    // equipment.
    var lastCompletedProductionJobs = jobService.GetByEquipmentList(equipmentIds)
      .Where(j => j.Status == JobStatus.Completed)
      .GroupBy(j => j.Equipment.Id)
      .Select(gr => gr.OrderByDescending(j => j.ActualStart).First());

    var productionTypesDict = lastCompletedProductionJobs
      .Select(j => new { eqId = j.Equipment.Id, productionType = j is MaintenanceJob ? ProductionType.Maintenance : ((ProductionJob)j).ProductionType })
      .ToDictionary(kv => kv.eqId, gr => gr.productionType);

    // Keyed by job id, not equipment id, since it is looked up with c.Id below; jobs without an
    // entry get a null LastOperatorName.
    var operatorNames = jobService.GetActiveOperatorNames(equipmentIds).ToDictionary(item => item.Item1, item => item.Item2);

    var activeProduction = jobService.GetActiveProduction(equipmentIds)
      .Select(c => new
      {
        equipmentId = c.Equipment.Id,
        jobInfoModel = new JobInfoModel
        {
          JobId = c.Id,
          JobName = c.Name,
          ProductVersionName = c.ProductVersion == null ? localizer.Translate("productNotSelected") : c.ProductVersion.GetDisplayName(),
          ActualQuantity = partlyAcceptedEnabled
            ? new QuantityModel(c.ActualQuantity.Accepted, c.ActualQuantity.Undefined, c.ActualQuantity.Rejected)
            : new QuantityModel(c.ActualQuantity.Accepted + c.ActualQuantity.Undefined, 0, c.ActualQuantity.Rejected),
          PlannedQuantity = c.PlannedCount,
          LastOperatorName = operatorNames.GetValueOrDefault(c.Id)
        }
      })
      .ToArray();

    var programRecords = controlProgramDataService.GetCurrentProgramRecords(equipmentIds);

    foreach (var model in jobEquipmentMonitoringModels)
    {
      // Without a completed job the ProductionType stays null.
      if (productionTypesDict.ContainsKey(model.EquipmentId))
      {
        model.ProductionType = productionTypesDict[model.EquipmentId];
      }
      model.CurrentMachineStateType = machineStatesDict.TryGetValue(model.EquipmentId, out var machineStateType) ? machineStateType : 0;
      model.AllowUnknownOutput = dorsanexSettings.AllowUnknownOutput.Value;
      // An equipment with no active job gets an empty array rather than null.
      model.JobInfos = activeProduction.Where(c => c.equipmentId == model.EquipmentId).Select(c => c.jobInfoModel).ToArray();
      // Single expects exactly one loaded equipment with this id; the models were built from the
      // same array.
      var parseNcDataType = equipments.Single(c => c.Id == model.EquipmentId).ParseNcDataType;
      var programRecord = programRecords.FirstOrDefault(c => c.Item1 == model.EquipmentId);
      var processingProgramRecord = programRecord.Item2;
      // ProgramName stays null when no main program is recorded for the equipment.
      if (!string.IsNullOrEmpty(processingProgramRecord?.MainProgram))
      {
        // For Heidenhain controls a non-blank ControlProgramTag is shown as-is. Otherwise the name
        // comes from GetProgramName applied to the main program text.
        model.ProgramName = parseNcDataType == ParseNcDataType.Heidenhain &&
                            !string.IsNullOrWhiteSpace(processingProgramRecord.ControlProgramTag)
          ? processingProgramRecord.ControlProgramTag
          : controlProgramDataService.GetProgramName(processingProgramRecord.MainProgram);
      }

      // Undefined when there is no check record or it carries no result.
      model.ProgramTextCheckResult = programRecord.Item3?.ProgramTextCheckResult ?? ProgramTextCheckResult.Undefined;
    }

    return jobEquipmentMonitoringModels;
  }

  /// <summary>
  /// The aggregate name is the department's ShortPath.
  /// </summary>
  public string GetAggregateDepartmentName(long departmentId)
  {
    // Throws if the department id matches no DORSANEXDepartment, because ShortPath is then read from
    // null.
    return Query.SingleOrDefault<DORSANEXDepartment>(departmentId).ShortPath;
  }

  /// <summary>
  /// Only the first four dependencies are null-checked here; equipmentDataService and localizer are
  /// stored unchecked.
  /// </summary>
  public JobEquipmentMonitoringService(IJobService jobService, EquipmentSummaryService equipmentSummaryService, DorsanexSettings dorsanexSettings, ControlProgramDataService controlProgramDataService, IEquipmentDataService equipmentDataService, ILocalizationService localizer)
  {
    this.jobService = jobService ?? throw new ArgumentNullException(nameof(jobService));
    this.equipmentSummaryService = equipmentSummaryService ?? throw new ArgumentNullException(nameof(equipmentSummaryService));
    this.dorsanexSettings = dorsanexSettings ?? throw new ArgumentNullException(nameof(dorsanexSettings));
    this.controlProgramDataService = controlProgramDataService ?? throw new ArgumentNullException(nameof(controlProgramDataService));
    this.equipmentDataService = equipmentDataService;
    this.localizer = localizer;
  }
}

/// <summary>
/// Describes one active job on an equipment, including its planned count and the recorded
/// quantities.
/// </summary>
[JsonExcludeTypeInfo]
public class JobInfoModel
{
  public long JobId { get; set; }

  public string JobName { get; set; }

  public string ProductVersionName { get; set; }

  public QuantityModel ActualQuantity { get; set; }

  public decimal PlannedQuantity { get; set; }

  public string LastOperatorName { get; set; }
}
