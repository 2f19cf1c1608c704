/*
 * Projects processing program records into view models. Map pairs each record with its items and
 * groups them, so each model holds one record with all of its items. MapToInfo turns each record,
 * together with its parse type, into an assessment time summary that flattens the product, program
 * version and technology details.
 */
using System.Linq.Expressions;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.DORSANEX.Analitycs.AssessmentTime;

namespace Lanlafen.Aldelin.Host.DORSANEX.Analytics;

public static class ProcessingProgramRecordQueryExtensions
{
  /// <summary>
  /// This is an inner join, so records that have no matching items do not appear. Grouping by
  /// record gathers every item of a record into one array.
  /// </summary>
  public static IEnumerable<ProcessingProgramRecordModel> Map(this  IQueryable<ProcessingProgramRecord> source, IQueryable<ProcessingProgramRecordItem> recordItems)
  {
   
      return source
        .Join(
          recordItems, r => r, ri => ri.Record,
          (r, ri) => new {record = r, item = ri})
        .GroupBy(ss => ss.record).Select(gr => new ProcessingProgramRecordModel(gr.Key, gr.Select(ss => ss.item).ToArray()));
  }

  public static IEnumerable<AssessmentTimeInfo> MapToInfo(this IQueryable<Tuple<ProcessingProgramRecord, ParseNcDataType>> source)
  {
    Func<ProcessingProgramRecord, ParseNcDataType, AssessmentTimeInfo> selectorFunction = (r, parseType) => new AssessmentTimeInfo
    {
      AssessmentTime = r.AssessmentTime ?? r.MachineTime,
      DriverIdentifier = r.DriverIdentifier,
      Channel = r.Number,
      EventStartTime = r.StartDate,
      MachineTime = r.MachineTime,
      MainProgram = parseType == ParseNcDataType.Content && !string.IsNullOrWhiteSpace(r.ControlProgramTag) ? r.ControlProgramTag : r.MainProgram,
      Product = new Analitycs.AssessmentTime.ProductInfo
      {
        VersionId = r.ProductVersion?.Id,
        VersionNumber = r.ProductVersion?.VersionNumber,
        Code = r.ProductVersion != null ? r.ProductVersion.Product.Code : "",
        Name = r.ProductVersion != null ? r.ProductVersion.Product.Name : ""
      },
      Program = new ProgramVersionInfo
      {
        VersionId = r.VersionOfControlProgram?.Id,
        Name = parseType == ParseNcDataType.Content && !string.IsNullOrWhiteSpace(r.ControlProgramTag) ? r.ControlProgramTag : r.VersionOfControlProgram?.ControlProgram.Name ?? r.MainProgram,
        VersionNumber = r.VersionOfControlProgram?.VersionNumber,
        VersionName = r.VersionOfControlProgram?.Name,
      },
      Technology = new TechnologyInfo
      {
        OperationId = r.Operation?.Id ?? 0,
        Duration = r.Operation?.Duration,
        OperationName = r.Operation != null ? r.Operation.Name : "",
        StageName = r.Operation != null ? r.Operation.Stage.Name : "",
        TechnologyName = r.TechnologyVersion != null ? r.TechnologyVersion.Name : "",
        TechnologyId = r.TechnologyVersion?.Technology?.Id,
        TechnologyVersionId = r.TechnologyVersion?.Id
      }
    };

    return source.Select(x=>selectorFunction(x.Item1, x.Item2));
  }
}
