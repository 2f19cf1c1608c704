/*
 * Base for KPI value sources that turn an equipment id and a time window into an array of double
 * intervals. Subclasses implement GetValue and build on the protected query helpers. The actual
 * and planned job queries filter Query.All by equipment and status, and the crossed variants add
 * an overlap test against the window. GetEmptyResult gives one zero interval spanning the whole
 * window.
 */
using System.Dynamic;
using System;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Lanlafen.Orm;
using Lanlafen.DORSANEX.Host.Contracts;


namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public abstract class KpiBasicValueSource : IKpiBasicValueSource
  {
    public abstract Interval<double>[] GetValue(long equipment, DateTimeOffset start, DateTimeOffset end);

    protected virtual Interval<double>[] GetEmptyResult(DateTimeOffset start, DateTimeOffset end)
    {
      return new[] { new Interval<double>(start, end, 0) };
    }

    public string Name { get; }

    protected IQueryable<ProductionJob> ActualProductionJobsOnEquipment(long equipment)
    {
      return ActualJobsOnEquipment<ProductionJob>(equipment);
    }

    protected IQueryable<T> ActualJobsOnEquipment<T>(long equipment) where T: Job
    {
      // Jobs in New or Scheduled status are left out, so only jobs past planning count as actual.
      return Query.All<T>().Where(x => x.Equipment.Id == equipment).Where(x => x.Status != JobStatus.New && x.Status != JobStatus.Scheduled);
    }

    protected IQueryable<T> PlannedJobsOnEquipment<T>(long equipment) where T : Job
    {
      // Reassigned (rescheduled) jobs are dropped from the planned set.
      return Query.All<T>().Where(x => x.Equipment.Id == equipment).Where(x => x.Status != JobStatus.New && x.SecondaryStatus != SecondaryJobStatus.Rescheduled);
    }

    protected IQueryable<ProductionJob> ActualProductionJobsOnEquipmentCrossed(long equipment, DateTimeOffset start, DateTimeOffset end)
    {
      return ActualJobsOnEquipmentCrossed<ProductionJob>(equipment, start, end);
    }

    protected IQueryable<T> ActualJobsOnEquipmentCrossed<T>(long equipment, DateTimeOffset start, DateTimeOffset end) where T : Job
    {
      // The bounds are strict, so a job ending exactly at start or beginning at end is excluded. A
      // null ActualEnd counts as still running.
      return ActualJobsOnEquipment<T>(equipment).Where(x => x.ActualStart < end && (x.ActualEnd == null || x.ActualEnd > start));
    }

    protected IQueryable<T> PlannedJobsOnEquipmentCrossed<T>(long equipment, DateTimeOffset start, DateTimeOffset end) where T : Job
    {
      // For a 10:00–12:00 window, a job planned 09:00–10:00 is excluded and one planned
      // 09:00–10:01 is included.
      return PlannedJobsOnEquipment<T>(equipment).Where(x => x.PlannedStart < end && x.PlannedEnd > start);
    }

    protected IQueryable<EquipmentStateRecord> EquipmentStatesOnEquipmentCrossed(long equipment, DateTimeOffset start, DateTimeOffset end)
    {
      // A null EndDate marks an open state, and ordering by StartDate lets callers walk the
      // records in time order.
      return Query.All<EquipmentStateRecord>().Where(r => r.Equipment.Id == equipment).Where(x => x.StartDate < end && (x.EndDate == null || x.EndDate > start)).OrderBy(r => r.StartDate);
    }

    protected KpiBasicValueSource(string name)
    {
      Name = name;
    }
  }
}
