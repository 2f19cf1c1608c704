/*
 * Reads production output from the database for analytics: machine confirm records and
 * operator-booked job outputs, each over the half-open range [from, until), limited to the given
 * work centers and optionally to products, and mapped into OutputProductionDataModel rows tagged
 * Machine or Actual. Plain machine data and operator machine data share one private machine-record
 * query. The operator variant then attaches an operator and job to each record from the job run
 * periods on its work center and filters by operator. A null or empty product or operator array
 * applies no filter on that field.
 */
using DORSANEX.Adapter.Contracts;
using DORSANEX.Audit.Common;
using Microsoft.Extensions.Logging;
using System.Runtime.CompilerServices;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Security;
using DORSANEX.Core.DO.Context;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  internal class OutputProductionService(IDatabaseContext dbContext) : IOutputProductionService
  {
    private readonly IDatabaseContext dbContext = dbContext;

    public IReadOnlyCollection<OutputProductionDataModel> GetOperatorMachineData(DateTimeOffset from, DateTimeOffset until, long[] workcenterIds, long[] operatorIds, long[] productIds)
    {
      var records = GetMachineRecords(from, until, workcenterIds, productIds);

      // The operator and job of a machine record are those of the job run period open on its work
      // center at the record's time.
      var equipmentIds = records.Select(record => record.WorkCenterId).Distinct().ToArray();
      // Only run periods overlapping [from, until) are loaded: started before until and either
      // still open or ending at or after from. They are grouped per work center and sorted by
      // start, so LastOrDefault below picks the latest-started period that contains the record.
      // Example: periods 08:00–10:00 and an open one from 09:00; a record at 09:30 lies in both
      // and gets the 09:00 period.
      var runPeriods = dbContext.Session.Query.All<JobRunPeriod>()
        .Where(period => equipmentIds.Contains(period.Job.Equipment.Id))
        .Where(period => period.Start < until && (period.End == null || period.End >= from))
        .Select(period => new
        {
          WorkCenterId = period.Job.Equipment.Id,
          JobId = period.Job.Id,
          OperatorId = period.StartOperator != null ? period.StartOperator.Id : (long?)null,
          period.Start,
          period.End
        })
        .AsEnumerable()
        .GroupBy(period => period.WorkCenterId)
        .ToDictionary(group => group.Key, group => group.OrderBy(period => period.Start).ToArray());

      return records
        .Select(record =>
        {
          // A work center with no loaded run periods, or a record outside every period, yields
          // null here. The record then passes through with no operator or job.
          var period = runPeriods.TryGetValue(record.WorkCenterId, out var periods)
            ? periods.LastOrDefault(item => item.Start <= record.TimeStamp && (item.End == null || record.TimeStamp < item.End))
            : null;
          // When a non-empty operator filter is given, the following filter drops records whose
          // operator stayed null, including unmatched records and periods without a start
          // operator.
          return period == null ? record : record with { OperatorId = period.OperatorId, JobId = period.JobId };
        })
        .Where(record => operatorIds == null || operatorIds.Length == 0 || (record.OperatorId.HasValue && operatorIds.Contains(record.OperatorId.Value)))
        .ToArray();
    }

    /// <summary>
    /// Unlike GetOperatorMachineData, this attaches no run-period data, so operator and job stay as
    /// the machine query leaves them.
    /// </summary>
    public IReadOnlyCollection<OutputProductionDataModel> GetMachineData(DateTimeOffset from, DateTimeOffset until, long[] workcenterIds, long[] productIds)
    {
      return GetMachineRecords(from, until, workcenterIds, productIds);
    }

    public IReadOnlyCollection<OutputProductionDataModel> GetActualData(DateTimeOffset from, DateTimeOffset until, long[] workcenterIds, long[] operatorIds, long[] productIds)
    {
      // Actual output is what operators booked against production jobs; the end is exclusive.
      var query = dbContext.Session.Query.All<OperatorEquipmentJobOutput>()
        .Where(output => output.Timestamp >= from && output.Timestamp < until)
        .Where(output => workcenterIds.Contains(output.Job.Equipment.Id));
      // With an operator filter, outputs that have no operator are excluded rather than kept.
      if (operatorIds != null && operatorIds.Length != 0)
      {
        query = query.Where(output => output.Operator != null && operatorIds.Contains(output.Operator.Id));
      }
      if (productIds != null && productIds.Length != 0)
      {
        // With a product filter, outputs whose job has no product version are excluded. Without
        // one, they are kept with a null product id.
        query = query.Where(output => output.Job.ProductVersion != null && productIds.Contains(output.Job.ProductVersion.Product.Id));
      }

      return query
        .Select(output => new OutputProductionDataModel(
          output.Id,
          output.Job.Equipment.Id,
          output.Timestamp,
          OutputAnalyticsDataType.Actual,
          output.Job.ProductVersion != null ? output.Job.ProductVersion.Product.Id : (long?)null,
          output.Operator != null ? output.Operator.Id : (long?)null,
          output.Job.Id,
          null,
          output.Quantity.Accepted,
          output.Quantity.Rejected,
          output.Quantity.Undefined,
          null,
          output.Job.ChannelNumber))
        .ToArray();
    }

    /// <summary>
    /// Machine confirm records of the work centers in [from, until), counted the way each work center
    /// counts its release now; product and main program come from the processing program record.
    /// </summary>
    private OutputProductionDataModel[] GetMachineRecords(DateTimeOffset from, DateTimeOffset until, long[] workcenterIds, long[] productIds)
    {
      // Keeps only records whose counting type, compared as integers, equals the equipment's
      // current counting type. Records counted under a different type are left out even when they
      // fall in the range.
      var query = dbContext.Session.Query.All<ProductionConfirmRecord>()
        .Where(record => (int) record.ReleaseCountingType == (int) record.Equipment.ReleaseCountingType)
        .Where(record => record.TimeStamp >= from && record.TimeStamp < until)
        .Where(record => workcenterIds.Contains(record.Equipment.Id));
      if (productIds != null && productIds.Length != 0)
      {
        // Records lacking a program record or product version cannot match a product and are
        // dropped when a product filter is present.
        query = query.Where(record => record.ProgramRecord != null && record.ProgramRecord.ProductVersion != null
                                      && productIds.Contains(record.ProgramRecord.ProductVersion.Product.Id));
      }

      // Without a product filter, records missing a program record or product version stay in,
      // with a null product id. A missing program record also gives a null main program.
      return query
        .Select(record => new OutputProductionDataModel(
          record.Id,
          record.Equipment.Id,
          record.TimeStamp,
          OutputAnalyticsDataType.Machine,
          record.ProgramRecord != null && record.ProgramRecord.ProductVersion != null ? record.ProgramRecord.ProductVersion.Product.Id : (long?)null,
          null,
          null,
          record.ProgramRecord != null ? record.ProgramRecord.MainProgram : null,
          record.AcceptedQuantity,
          record.RejectedQuantity,
          record.UnknownQuantity,
          null,
          record.Number))
        .ToArray();
    }

    /// <summary>
    /// Operator and shift are part of the key but this grouping always leaves them null.
    /// </summary>
    private readonly record struct OutputAnalyticsDataKey(long? ProductId, long? OperatorId, long? ShiftId, string MainProgram);
    private readonly record struct PeriodDateTimeSegment(int Id, DateTimeSegment Segment, int PeriodNumber, AnalyticSubperiodType DetailedPeriod);
    /// <summary>
    /// StartDate and EndDate are the parent segment's bounds, while Segment holds the subinterval
    /// inside it.
    /// </summary>
    private readonly record struct WorkCenterDateTimeSegment(long WorkCenterId, int ParentSegmentId, DateTimeSegment Segment, DateTimeOffset StartDate, DateTimeOffset EndDate);
  }
}
