/*
 * Bundles what CheckLicense needs. The key and hardware id go to the base pair, while the expiry
 * date and version are kept here, and all of them are fixed at construction.
 */
namespace LicenseVersioning {
    using System;
    using System.ComponentModel;
    using Licensing.ValuePairs;
    using LicenseProviding;

    /// <summary>
    /// Licensing information passed to the validation service.
    /// </summary>
    [LicenseProvider(typeof(ProductLicenseProvider))]
    public class LicenseInfo : ValuePairBase {
        /// <summary>
        /// Read only through GetExpiryDate and written only by the constructor through
        /// SetExpiryDate.
        /// </summary>
        private DateTime expiryDate;

        /// <summary>
        /// Licence key, its expiry date and product version, and the hardware id of this machine.
        /// </summary>
        public LicenseInfo(string license, DateTime expiryDate, string version, string hardwareId)
          : base(license, hardwareId) {
            // ValidatorClientFactory.ValidateLicense reads these back through GetExpiryDate and
            // Version, and reads the base values through GetFirst and GetSecond.
            SetExpiryDate(expiryDate);
            Version = version;
        }

        /// <summary>
        /// Version of license.
        /// </summary>
        public string Version { get; private set; }

        /// <summary>
        /// Expiry date of license.
        /// </summary>
        public DateTime GetExpiryDate() {
            return expiryDate;
        }

        private void SetExpiryDate(DateTime value) {
            expiryDate = value;
        }
    }
}
