/*
 * Yields a 1/0 timeline showing when production or maintenance jobs were planned on a piece of
 * equipment. The job type comes from the optional setting, and Production is used when there is
 * none. Planned intervals are merged and clipped to the window, and gaps are filled with 0.
 */
using DORSANEX.Adapter.Contracts;
using DORSANEX.Core.Localization;

namespace Lanlafen.Aldelin.Host.DORSANEX;

[KpiBasicValueSource(Order = 10)]
public class PlannedOperationValue : JobBasedBasicValue
{
    private Interval<double>[] GetValueInternal(JobType jobType, long equipment, DateTimeOffset start, DateTimeOffset end)
    {
        // Any type other than Production, which here means Maintenance, queries maintenance jobs.
        IQueryable<Job> jobs = jobType != JobType.Production 
                ? this.PlannedJobsOnEquipmentCrossed<MaintenanceJob>(equipment, start, end)
                : this.PlannedJobsOnEquipmentCrossed<ProductionJob>(equipment, start, end);

        // Each planned job is marked 1.0, and a missing planned start falls back to the window
        // start. Overlaps are merged and equal neighbours collapsed. After clipping, gaps become
        // 0.0. For example, jobs 8–10 and 9–12 in a 6–14 window become 6–8:0, 8–12:1, 12–14:0.
        var result = jobs
            .OrderBy(v => v.PlannedStart)
            .Select(p => new Interval<double>(
                p.PlannedStart ?? start,
                p.PlannedEnd,
                1.0
            ))
            .AsEnumerable()
            .MergeLastOverlapping()
            .ToArray()
            .DistinctUntilChanged()
            .Cut(start, end)
            .FillNa(0.0, start, end)
            .ToArray()
        ;

        if(result.Length == 0)
        {
            return GetEmptyResult(start, end);
        }
        return result;
    }

    public override Interval<double>[] GetValue(long equipment, DateTimeOffset start, DateTimeOffset end)
        => GetValueInternal(JobType.Production, equipment, start, end);
   
    public override Interval<double>[] GetValue(SourceProviderSettings settings, long equipment, DateTimeOffset start, DateTimeOffset end)
    {
        // With null settings the type is Production; otherwise the stored int is cast, so 1
        // selects Maintenance.
        var type = settings == null ? JobType.Production : (JobType)settings.GetValue<int>();
        return GetValueInternal(type, equipment, start, end);
    }

    public PlannedOperationValue(ILocalizationService<LocalizationResources> localizer) : base(localizer, "plannedOperation") {
        
    }
}
