// Stand-in for the licence provider the protector puts on the classes of the weaver plug-in
// ([LicenseProvider] under the names below; LicenseManager.Validate asks it at the top of their
// constructors). It grants a licence while the protector's licence state (ProtectionStatus) says the
// assembly is licensed, or its evaluation period runs and its expiry date has not passed; otherwise it
// refuses. Here no licence verifies and no evaluation days are granted, so it always refuses.
using System;
using System.ComponentModel;

namespace ProtectorRuntime
{
    public class ProtectorLicenseProvider : LicenseProvider
    {
        public override License GetLicense(LicenseContext context, Type type, object instance, bool allowExceptions)
        {
            bool granted = ProtectionStatus.IsLicensed()
                || (ProtectionStatus.IsEvaluationLockEnabled()
                    && ProtectionStatus.GetEvaluationDaysUsed() <= ProtectionStatus.GetEvaluationDays());
            if (granted && ProtectionStatus.IsExpirationDateLockEnabled() && DateTime.Now > ProtectionStatus.GetExpirationDate())
                granted = false;
            if (granted)
                return new ProtectorLicense(type.FullName);
            if (allowExceptions)
                throw instance == null ? new LicenseException(type) : new LicenseException(type, instance);
            return null;
        }

        private sealed class ProtectorLicense : License
        {
            private readonly string key;

            public ProtectorLicense(string key)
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

namespace LicenseProviding
{
    public class ProductLicenseProvider : ProtectorRuntime.ProtectorLicenseProvider
    {
    }
}

namespace LicenseProviders
{
    public class ServiceLicenseProvider : ProtectorRuntime.ProtectorLicenseProvider
    {
    }
}

namespace Licensing2
{
    public class LicenseProviderTarget : ProtectorRuntime.ProtectorLicenseProvider
    {
    }
}
