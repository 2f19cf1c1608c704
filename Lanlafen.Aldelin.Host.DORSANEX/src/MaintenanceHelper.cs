/*
 * Computes, per equipment, the time spans during which maintenance jobs, or production jobs of one
 * type, overlap caller-supplied equipment windows. Both public methods build a job query and pass
 * it to GetSegments. GetSegments stores the windows in the session query, joins them to jobs by
 * equipment id, and keeps overlapping pairs inside the query. It then groups the clipped spans by
 * equipment id in memory. The current time is read once per call, so every open job in that call
 * is cut at the same instant.
 */
using System.Collections.Generic;
using System.Linq;
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.Services;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public class MaintenanceHelper
  {
    private readonly IDatabaseContext dbContext;
    private readonly IDateTimeOffsetProvider timeProvider;

    /// <summary>
    /// Every maintenance job is considered, with no filter besides the window overlap.
    /// </summary>
    public ILookup<long, DateTimeSegment> GetMaintenanceSegments(IEnumerable<(long EquipmentId, DateTimeSegment Segment)> segments)
    {
      var query = dbContext.Session.Query.All<MaintenanceJob>();
      return GetSegments(query, segments);
    }

    /// <summary>
    /// Only production jobs whose ProductionType equals the argument enter the join.
    /// </summary>
    public ILookup<long, DateTimeSegment> GetProductionSegments(IEnumerable<(long EquipmentId, DateTimeSegment Segment)> segments, ProductionType productionType)
    {
      var query = dbContext.Session.Query.All<ProductionJob>()
        .Where(x => x.ProductionType == productionType);
      return GetSegments(query, segments);
    }

    /// <summary>
    /// Clips each job to every segment of its machine that it overlaps, reading a missing ActualEnd
    /// as "now". Example: job 08:00–open, segment 09:00–10:00, now 09:30 gives 09:00–09:30.
    /// </summary>
    private ILookup<long, DateTimeSegment> GetSegments(IQueryable<Job> query, IEnumerable<(long EquipmentId, DateTimeSegment Segment)> segments)
    {
      // Captured before the query is built, so the open-job end and the clipping both use this
      // single value.
      var now = timeProvider.Now;
      // The windows are projected to plain fields and materialized with ToArray before Store, so
      // the query joins against a fixed set of rows.
      var storedSegments = dbContext
        .Session
        .Query
        .Store(segments
          .Select(x => new {EquipmentId = x.EquipmentId, StartDate = x.Segment.StartDate, EndDate = x.Segment.EndDate})
          .ToArray());
      // A job meeting several windows of its machine yields one row per window; the Where accepts
      // touching endpoints, so a job ending exactly at a window's start gives a zero-length span.
      var query1 = query
        .Join(storedSegments,
              job => job.Equipment.Id,
              segment => segment.EquipmentId,
              (job, segment) => new {
                EquipmentId = job.Equipment.Id,
                StateStartDate = job.ActualStart,
                StateEndDate = job.ActualEnd.HasValue ? job.ActualEnd.Value : now,
                SegmentStartDate = segment.StartDate,
                SegmentEndDate = segment.EndDate,
                StartTime = !job.ActualStart.HasValue || job.ActualStart < segment.StartDate ? segment.StartDate : job.ActualStart.Value,
                EndTime = (job.ActualEnd.HasValue ? job.ActualEnd.Value : now) > segment.EndDate ? segment.EndDate : (job.ActualEnd.HasValue ? job.ActualEnd.Value : now)
              })
        .Where(x => x.StateStartDate <= x.SegmentEndDate && x.StateEndDate >= x.SegmentStartDate)
        .Select(x => new {
          x.EquipmentId,
          x.StartTime,
          x.EndTime
        });
      // AsEnumerable moves the rest to memory so DateTimeSegment is built client-side; machines
      // with no overlap are absent and the lookup returns an empty sequence for them.
      return query1
        .AsEnumerable()
        .ToLookup(
          x => x.EquipmentId,
          x => new DateTimeSegment(x.StartTime, x.EndTime));
    }

    public MaintenanceHelper(IDatabaseContext dbContext, IDateTimeOffsetProvider timeProvider)
    {
      this.dbContext = dbContext;
      this.timeProvider = timeProvider;
    }
  }
}
