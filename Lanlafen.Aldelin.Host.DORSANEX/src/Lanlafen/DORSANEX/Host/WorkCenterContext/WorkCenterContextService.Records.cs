using System.Linq;
using Lanlafen.Aldelin.Host.DORSANEX;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Orm;

namespace Lanlafen.DORSANEX.Host.WorkCenterContext;

public partial class WorkCenterContextService
{
  /// <summary>
  /// How many of the newest records are read per channel.
  /// </summary>
  private const int LastRecordsCount = 10;

  public ProgramRecordContextModel[] GetLastProgramRecords(long workCenterId, int channel)
  {
    var driverIdentifier = Query.All<Equipment>().Where(x => x.Id == workCenterId).Select(x => x.DriverIdentifier).SingleOrDefault();
    return Query.All<ProcessingProgramRecord>()
      .Where(x => x.DriverIdentifier == driverIdentifier && x.Number == channel)
      .OrderByDescending(x => x.StartDate)
      .Take(LastRecordsCount)
      .ToArray()
      .Select(x => new ProgramRecordContextModel
      {
        RecordId = x.Id,
        DriverIdentifier = x.DriverIdentifier,
        Channel = x.Number,
        StartDate = x.StartDate,
        EndDate = x.EndDate,
        ProgramName = x.MainProgram,
        ControlProgramVersionId = x.VersionOfControlProgram?.Id,
        SuitableControlProgramVersionIds = x.SuitableVersionsOfControlProgram.Select(v => v.Id).ToArray(),
      })
      .ToArray();
  }

  public SubprogramRecordContextModel[] GetLastSubprogramRecords(long workCenterId, int channel)
  {
    var driverIdentifier = Query.All<Equipment>().Where(x => x.Id == workCenterId).Select(x => x.DriverIdentifier).SingleOrDefault();
    var records = Query.All<SubProgramRecord>()
      .Where(x => x.DriverIdentifier == driverIdentifier && x.Number == channel)
      .OrderByDescending(x => x.StartDate)
      .Take(LastRecordsCount)
      .ToArray();
    var names = records.Select(x => x.SubProgram).Distinct().ToArray();
    // A subprogram record names the program text; the reference book entry of that name, if any, is its subprogram.
    var subprograms = Query.All<ReferenceBookOfSubprograms>()
      .Where(x => names.Contains(x.Name))
      .ToArray()
      .GroupBy(x => x.Name)
      .ToDictionary(x => x.Key, x => x.First().Id);
    return records
      .Select(x => new SubprogramRecordContextModel
      {
        RecordId = x.Id,
        DriverIdentifier = x.DriverIdentifier,
        Channel = x.Number,
        SubProgramName = x.SubProgram,
        StartDate = x.StartDate,
        EndDate = x.EndDate,
        SubprogramId = x.SubProgram != null && subprograms.TryGetValue(x.SubProgram, out var id) ? id : null,
      })
      .ToArray();
  }

  public ActiveJobContextModel[] GetActiveJobs(long workCenterId, int channel)
  {
    return Query.All<ProductionJob>()
      .Where(x => x.Equipment.Id == workCenterId && x.Status == JobStatus.InProgress
        && (x.ChannelNumber == null || x.ChannelNumber == channel))
      .ToArray()
      .Select(x => new ActiveJobContextModel
      {
        Id = x.Id,
        ProductionType = x.ProductionType,
        Status = x.Status,
        SecondaryStatus = x.SecondaryStatus,
        ControlProgramVersionIds = x.ProgramVersions.Select(v => v.ProgramVersion.Id).Distinct().ToArray(),
      })
      .ToArray();
  }
}
