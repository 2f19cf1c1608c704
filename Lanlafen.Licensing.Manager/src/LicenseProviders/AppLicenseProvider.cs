using System;
using System.ComponentModel;
using App.Licensing2;
using Licensing;

namespace LicenseProviders
{
    /// <summary>
    /// Licence provider of the launchers: LicenseManager.Validate gets a licence for them only while the
    /// licence installed next to the program (or in the shared licence folder) is valid.
    /// </summary>
    public class AppLicenseProvider : LicenseProvider
    {
        public override System.ComponentModel.License GetLicense(LicenseContext context, Type type, object instance, bool allowExceptions)
        {
            LicenseInfo license = new LicenseManager2(type.Assembly.Location).LoadLicense();
            if (license.IsValid)
            {
                return new InstalledLicense(license.LicenseType.ToString());
            }
            if (allowExceptions)
            {
                throw new LicenseException(type, instance, (string)license.HardwareId);
            }
            return null;
        }

        private sealed class InstalledLicense : System.ComponentModel.License
        {
            private readonly string key;

            public InstalledLicense(string key)
            {
                this.key = key;
            }

            public override string LicenseKey
            {
                get { return key; }
            }

            public override void Dispose()
            {
            }
        }
    }
}
