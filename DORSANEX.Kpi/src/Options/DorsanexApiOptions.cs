namespace DORSANEX.Kpi.Options
{
    public class DorsanexApiOptions
    {
        /// <summary>
        /// NormalizeInvalidResponses is on and IgnoreCertificate is off unless configuration changes them.
        /// </summary>
        public bool NormalizeInvalidResponses { get; set; } = true;
        public bool IgnoreCertificate { get; set; } = false;
    }
}
