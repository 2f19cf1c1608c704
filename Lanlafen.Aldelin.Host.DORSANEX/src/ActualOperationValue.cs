/*
 * Builds a series of 1-valued intervals covering the Running run periods of one equipment's jobs
 * inside a time window. Both GetValue overloads delegate to GetValueInternal, and only the
 * settings overload can choose maintenance jobs over production jobs. Create builds an instance
 * with a stub localizer whose Translate returns the key unchanged and whose TryTranslate reports
 * no translation, so no localization service is needed.
 */
using Lanlafen.DORSANEX.Host.Contracts;
using DORSANEX.Core.Localization;

using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    [KpiBasicValueSource(Order = 0)]
    public class ActualOperationValue : JobBasedBasicValue
    {
        private Interval<double>[] GetValueInternal(JobType jobType, long equipment, DateTimeOffset start, DateTimeOffset end)
        {
            IQueryable<Job?> allJobs;
            // Maintenance selects MaintenanceJob. Production, and any other JobType value,
            // including an integer from settings that matches no named member, falls through to
            // ProductionJob.
            switch (jobType)
            {
                case JobType.Maintenance:
                    allJobs = ActualJobsOnEquipmentCrossed<MaintenanceJob>(equipment, start, end);
                    break;
                case JobType.Production:
                default:
                    allJobs = ActualJobsOnEquipmentCrossed<ProductionJob>(equipment, start, end);
                    break;
            }
            // This uses the same window-overlap test as the downtime source, then drops every run
            // period whose status is not Running.
            var runPeriods = Query.All<JobRunPeriod>()
                .Where(runPeriod => end > runPeriod.Start && (runPeriod.End == null || start < runPeriod.End))
                .Where(runPeriod => runPeriod.Status == RunPeriodStatus.Running);

            // This is an inner join, so a job with no matching Running period contributes no
            // interval at all.
            var values = allJobs.Join(runPeriods,
                    job => job,
                    runPeriod => runPeriod.Job,
                    (job, runPeriod) => new Interval<double>(runPeriod.Start, runPeriod.End, 1)
                    )
                .OrderBy(interval => interval.Start)
                .ToArray()
                .DistinctUntilChanged()
                .Cut(start, end)
                .FillNa(0d, start, end)
                .ToArray();

            // When no interval survives, the source returns whatever GetEmptyResult produces for
            // the window rather than an empty array.
            if (values.Length == 0)
                return GetEmptyResult(start, end);

            return values;
        }

        public override Interval<double>[] GetValue(long equipment, DateTimeOffset start, DateTimeOffset end)
        {
            return GetValueInternal(JobType.Production, equipment, start, end);
        }

        public override Interval<double>[] GetValue(SourceProviderSettings? settings, long equipment, DateTimeOffset start, DateTimeOffset end)
        {
            // A null settings object means production jobs. Otherwise the stored integer is cast
            // straight to JobType, with no range check before the switch.
            var jobType = settings == null ? JobType.Production : (JobType) settings.GetValue<int>();
            return GetValueInternal(jobType, equipment, start, end);
        }

        public ActualOperationValue(ILocalizationService<LocalizationResources> localizer)
            : base(localizer, "actualOperation")
        {
        }

        /// <summary>
        /// Create lets code outside DI build this source; its localized text is the raw keys.
        /// </summary>
        internal static ActualOperationValue Create() => new(new LocalizationServiceStub());

        private class LocalizationServiceStub : ILocalizationService<LocalizationResources>
        {
            public string Translate(string key)
            {
                return key;
            }

            public string Translate(string key, params object[] parameters)
            {
                return key;
            }

            /// <summary>
            /// TryTranslate always fails here with a null result, whether or not it is given
            /// parameters.
            /// </summary>
            public bool TryTranslate(string keyWord, out string result)
            {
                result = null;
                return false;
            }

            public bool TryTranslate(string key, out string result, params object[] parameters)
            {
                result = null;
                return false;
            }
        }
    }
}
