namespace DORSANEX.Kpi.Options
{
    public class DorsanexApiOptions
    {
        /// <summary>
        /// Both switches are on unless configuration turns them off.
        /// </summary>
        public bool NormalizeInvalidResponses { get; set; } = true;
        public bool IgnoreCertificate { get; set; } = true;
    }
}
