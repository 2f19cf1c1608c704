/*
 * Carries one license check outcome: a nullable validity flag, the newest version reported, and
 * error text held by the base class.
 */
namespace LicenseResults {
    using System.ComponentModel;
    using Licensing.ErrorReports;
    using LicenseProviding;

    /// <summary>
    /// Encapsulates license verification result. 
    /// </summary>
    [LicenseProvider(typeof(ProductLicenseProvider))]
    public sealed class LicenseCheckResult : ErrorReportBase {
        /// <summary>
        /// <c>True</c> when license is valid; otherwise, <c>false</c>.
        /// </summary>
        public bool? IsValid { get; private set; }

        /// <summary>
        /// Latest available version.
        /// </summary>
        public string LatestVersion { get; private set; }

        /// <summary>
        /// Initializes a new instance of this class.
        /// </summary>
        public LicenseCheckResult(bool? isValid, string latestVersion, string errorText)
          : base(errorText) {
            // Runs before any property is set. LicenseManager.Validate asks the
            // ProductLicenseProvider named in the class attribute, and throws LicenseException
            // when that provider grants no license.
            LicenseManager.Validate(typeof(LicenseCheckResult));
            IsValid = isValid;
            LatestVersion = latestVersion;
        }
    }
    
}
