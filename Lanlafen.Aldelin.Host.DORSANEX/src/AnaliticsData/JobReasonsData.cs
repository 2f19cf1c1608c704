/*
 * Links one job and its product to the job's planned and actual periods and to its time per
 * reason.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX.AnaliticsData
{
    public class JobReasonsData
    {
        public JobData JobInfo { get; set; }
        public ProductData ProductInfo { get; set; }
        public PeriodData ScheduledPeriod { get; set; }
        public PeriodData ActualPeriod { get; set; }

        public ReasonDuration[] Reasons { get; set; }
    }
}
