namespace AfASD5l6t76Nbw2IAj
{
    /// <summary>
    /// The licence text and hardware id a request to the licence service carries. The 4.5.3 release
    /// keeps the same pair in Core.LicenseBase (name, value), which this builds on.
    /// </summary>
    public abstract class ReportBase : Core.LicenseBase
    {
        public string HardwareId
        {
            get { return GetValue(); }
        }

        public string BdO00RMAhg()
        {
            return GetName();
        }

        protected ReportBase(string license, string hardwareId)
            : base(license, hardwareId)
        {
        }
    }
}
