/*
 * Builds a report whose title is taken from the machine name once, at construction, with an
 * optional summary. The licence and hardware id go straight to the base constructor.
 */
namespace Diagnostics
{
    public class MachineReport : AfASD5l6t76Nbw2IAj.ReportBase
    {
        private string title;
        private string summary;

        /// <summary>
        /// The title is this machine's name; the service gets it with the licence and hardware id.
        /// </summary>
        public MachineReport(string license, string hardwareId)
            : base(license, hardwareId)
        {
            SetTitle(System.Environment.MachineName);
        }

        /// <summary>
        /// Chains to the two-argument constructor first, so the title is set before the summary. If
        /// this overload is not used, the summary stays null.
        /// </summary>
        public MachineReport(string license, string hardwareId, string summary)
            : this(license, hardwareId)
        {
            SetSummary(summary);
        }

        public string ReadTitle()
        {
            return title;
        }

        /// <summary>
        /// Private, so the title cannot change after construction.
        /// </summary>
        private void SetTitle(string value)
        {
            title = value;
        }

        public string ReadSummary()
        {
            return summary;
        }

        private void SetSummary(string value)
        {
            summary = value;
        }
    }
}
