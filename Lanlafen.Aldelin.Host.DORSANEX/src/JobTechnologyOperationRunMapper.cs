/*
 * Turns a job's technology operation run into a transfer object: shared fields come from the
 * operation, then a payload chosen by its category. Data-input fields take stored values or, if
 * linked to an indicator, the latest reading on the job's equipment. NC-program runs are checked
 * against the program last downloaded from the equipment, by file name and then by content. The
 * injected services serve only these lookups.
 */
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class JobTechnologyOperationRunMapper
{
  public TechnologyOperationRunDto Map(JobOperationRun run, CancellationToken cancellationToken = default)
  {
    var dto = new TechnologyOperationRunDto
      {
        Id = run.Id,
        TechnologyOperationId = run.TechnologyOperation.Id,
        Order = run.TechnologyOperation.Order,
        Name = run.TechnologyOperation.Name,
        Description = run.TechnologyOperation.Description,
        PlannedDurationMilliseconds = (long)run.TechnologyOperation.Duration.TotalMilliseconds,
        CurrentCompletedRunDurationMilliseconds = (long)run.GetCompletedRunPeriodsDuration(RunPeriodStatus.Running).TotalMilliseconds,
        HasMediaFiles = run.TechnologyOperation.MediaFiles.Any(),
        CycleNumber = run.CycleRun?.Order
      }
      ;

    // Only the four listed operation types set Category and a payload; any other type leaves
    // Category at its default and adds no payload.
    switch (run.TechnologyOperation)
    {
      case DataInputTechnologyOperation:
        dto.Category = TechnologyOperationCategory.DataInput;
        // Relies on a data-input operation always belonging to a
        // DataInputJobTechnologyOperationRun; a run of another type makes this cast throw
        // InvalidCastException.
        dto.DataInput = MapInputFields((DataInputJobTechnologyOperationRun)run, cancellationToken);
        break;
      case TextTechnologyOperation textOperation:
        dto.Category = TechnologyOperationCategory.Text;
        dto.Text = textOperation.Text;
        break;
      case NCProgramTechnologyOperation:
        dto.Category = TechnologyOperationCategory.NcProgram;
        dto.NcProgram = GetNcProgramOperationRun(run.Id);
        break;
      case QualityControlTechnologyOperation:
        dto.Category = TechnologyOperationCategory.QualityControl;
        break;
    }
    
    return dto;
  }

  public ControlProgramOperationRunDto.VersionInfo GetVersionInfo(VersionOfControlProgram version) =>
    new() {
      Name = version.ControlProgram.Name,
      VersionNumber = version.VersionNumber,
      LastChange = version.FileModificationDate,
      IsAccepted = version.IsAccepted,
      VersionId = version.Id,
      FileName = version.FileName
    };

  /// <summary>
  /// Returns at the first check that applies, in this order: no planned version, no program record,
  /// a download error, no downloaded data, a wrong name, a wrong body; otherwise Valid.
  /// </summary>
  public ControlProgramOperationRunDto GetNcProgramOperationRun(long technologyOperationRunId)
  {
    var run = Query.SingleOrDefault<NcProgramJobTechnologyOperationRun>(technologyOperationRunId);
    var equipment = run.Job.Equipment;
    var version = run.GetPlannedProgramVersion();
    // With no planned version there is nothing to compare, so this is the only outcome where
    // Version is null.
    if (version == null) {
      return new ControlProgramOperationRunDto() {
        ControlProgramCompareResult = ControlProgramCompareResult.NoProgramIsSpecifiedForCurrentOperation, Version = null
      };
    }

    var versionInfo = GetVersionInfo(version);
    var (programRecord, downloadRecord) =
      controlProgramDataService.GetLatestDownloadedProgram(equipment);
    if (programRecord == null) {
      return new ControlProgramOperationRunDto() {
        ControlProgramCompareResult = ControlProgramCompareResult.Undefined, Version = versionInfo
      };
    }

    // A missing main program name becomes an empty string, which the name comparison and the
    // returned name then see.
    var workcenterProgramName = programRecord.MainProgram ?? string.Empty;
    // The error check comes before the data check, so a failed download is reported as an error; a
    // null downloadRecord passes this test and falls through to ProgramWasNotDownloaded.
    if (downloadRecord?.ErrorData != null) {
      return new ControlProgramOperationRunDto() {
        ControlProgramCompareResult = ControlProgramCompareResult.ErrorDownloadingProgram,
        ControlProgramNameOnWorkCenter = workcenterProgramName,
        Version = versionInfo
      };
    }


    if (downloadRecord?.ProgramData == null) {
      return new ControlProgramOperationRunDto() {
        ControlProgramCompareResult = ControlProgramCompareResult.ProgramWasNotDownloaded,
        ControlProgramNameOnWorkCenter = workcenterProgramName,
        Version = versionInfo
      };
    }

    //Сравниваем по именам
    if (!FileNameHelper.Equals(version.FileName, workcenterProgramName)) {
      return new ControlProgramOperationRunDto() {
        ControlProgramCompareResult = ControlProgramCompareResult.InvalidName,
        ControlProgramNameOnWorkCenter = workcenterProgramName,
        DownloadProgramRecordId = downloadRecord.Id,
        Version = versionInfo
      };
    }

    // Сравниваем по содержимому
    var acceptedVersionOfControlProgram = version.File;
    // The stored file and its format are compared with the downloaded program data; any result
    // other than ProgramTextEquals counts as InvalidBody.
    if (programComparerService.Compare(acceptedVersionOfControlProgram,
          version.FileFormat,
          downloadRecord.ProgramData) != ProgramTextCheckResult.ProgramTextEquals) {
      return new ControlProgramOperationRunDto() {
        ControlProgramCompareResult = ControlProgramCompareResult.InvalidBody,
        ControlProgramNameOnWorkCenter = workcenterProgramName,
        DownloadProgramRecordId = downloadRecord.Id,
        Version = versionInfo
      };
    }

    return new ControlProgramOperationRunDto() {
      ControlProgramCompareResult = ControlProgramCompareResult.Valid,
      ControlProgramNameOnWorkCenter = workcenterProgramName,
      DownloadProgramRecordId = downloadRecord.Id,
      Version = versionInfo
    };
  }

  /// <summary>
  /// Throws when the run is null or its operation is not a data-input operation, so callers get an
  /// explicit error.
  /// </summary>
  public DataInputDto MapInputFields(DataInputJobTechnologyOperationRun run, CancellationToken cancellationToken = default)
  {
    if (run == null)
      throw new InvalidOperationException("TechnologyOperation is not DataInputTechnologyOperation.");
    if (run.TechnologyOperation is not DataInputTechnologyOperation tOp)
      throw new InvalidOperationException(
        $"{nameof(DataInputJobTechnologyOperationRun)}.{nameof(DataInputJobTechnologyOperationRun.TechnologyOperation)}" +
        $" is not {nameof(DataInputTechnologyOperation)}.");
    
    // Keys stored values by field id; two items for the same field would make ToDictionary throw
    // ArgumentException.
    var storedValues = run.Items.ToDictionary(x => x.Field.Id, x => x.Value);

    var fields = tOp.Fields.ToArray()
      .Select(x =>
      {
        var item = new DataInputItemDto()
        {
          Id = x.Id, Name = x.Name,
        };
        // Indicator-linked fields always take the live reading and ignore any stored value; other
        // fields with no stored item leave Value unset.
        if (x is TechnologyOperationInputFieldFromIndicator auto)
        {
          item.Indicator = new IndicatorFieldDto()
          {
            Editable = auto.Editable
          };
          item.Value = GetLastIndicatorValue(auto);
        }
        else if (storedValues.ContainsKey(x.Id))
        {
          item.Value = storedValues[x.Id];
        }

        return item;
      }).ToArray();
    return new DataInputDto()
    {
      Fields = fields
    };

    // Local function using run and cancellationToken from the enclosing method; returns null when
    // no link matches the job's equipment, when the match has no indicator, or when there is no
    // last value.
    object? GetLastIndicatorValue(TechnologyOperationInputFieldFromIndicator auto)
    {
      // With several links for the same equipment, only the first is used.
      var linkedIndicator = auto.EquipmentIndicators
        .FirstOrDefault(x => x.Equipment == run.Job.Equipment);
      if (linkedIndicator?.Indicator == null)
      {
        return null;
      }

      return indicatorDataService.GetLastValue(new(linkedIndicator.Indicator), cancellationToken)?.Value;
    }
  }
  
  public JobTechnologyOperationRunMapper(
    IIndicatorDataService indicatorDataService,
    ControlProgramDataService controlProgramDataService,
    IProgramCompareService programComparerService
  )
  {
    this.indicatorDataService = indicatorDataService;
    this.controlProgramDataService = controlProgramDataService;
    this.programComparerService = programComparerService;
  }
  
  private readonly IIndicatorDataService indicatorDataService;
  private readonly ControlProgramDataService controlProgramDataService;
  private readonly IProgramCompareService programComparerService;
}
