/*
 * Pairs a reason with a duration held as a double.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX.JobAnalyse
{
    public class OvertimeReasonDuration
    {
        public Reason Reason { get; set; }
        public double Duration { get; set; }
    }
}
