/*
 * A component whose LicenseProvider attribute makes the .NET LicenseManager use LicenseHelper when
 * validating it; it keeps a license key in a private field with a public getter and private
 * setter. Static helpers resolve a type from a runtime handle, run LicenseManager.Validate on a
 * type, start the bootstrapper and read the host's machine name.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using d77D8iNhuKkuwOawYZ;
using nAUGRD2mePlOOSSkNrt;

namespace Licensing
{
    [LicenseProvider(typeof(LicenseHelper))]
    public class LicensedComponent : ComponentBase
    {
        private string licenseKey;

        [MethodImpl(MethodImplOptions.NoInlining)]
        [SpecialName]
        public string LicenseKey() => licenseKey;

        [MethodImpl(MethodImplOptions.NoInlining)]
        [SpecialName]
        private void SetLicenseKey(string value) => 
            licenseKey = value;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsAllowed() => 
            true;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsDenied() => 
            false;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Type ResolveType(RuntimeTypeHandle handle) => 
            Type.GetTypeFromHandle(handle);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ValidateLicense(Type type)
        {
            // LicenseManager.Validate throws LicenseException when the provider grants no valid
            // license for the type.
            LicenseManager.Validate(type);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void InitializeBootstrap()
        {
            Bootstrap.Bootstrapper.Initialize();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetMachineName() => 
            Environment.MachineName;
    }
}
