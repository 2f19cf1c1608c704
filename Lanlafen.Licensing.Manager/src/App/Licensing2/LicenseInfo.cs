/*
 * Holds the result of a license check in public, mutable fields: the license type, its payload,
 * signature and expiry flags, hardware binding, expiration date, node limit, version and hardware
 * id. String constants give the key names, the license file name and two hardware license tags.
 * Two computed properties combine these fields. Building an instance reaches
 * Bootstrapper.Initialize twice, first through InitializeLicenseCheck and then through
 * InitializeInstance.
 */
namespace App.Licensing2
{
    public partial class LicenseInfo
    {
        public const string CompanyNameKey = "Company Name";

        public const string LicenseTypeKey = "License Type";

        public const string SubscriptionExpiresKey = "Subscription Expires";

        public const string LicenseFileName = "DataObjects.Net.license";

        public const string HardwareLicenseTag = "hwl";

        public const string HardwareLicenseTagV3 = "hwl3";

        public Lanlafen.Licensing.LicenseType LicenseType;

        public object LicensePayload;

        public bool IsSignatureValid;

        public bool IsNotExpired;

        public bool IsHardwareBound;

        public System.DateTime ExpirationDate;

        public int MaxNodes;

        public int LicenseVersion;

        public object HardwareId;

        /// <summary>
        /// Only the signature and expiry flags decide this, so a license is invalid if either is
        /// false; hardware binding and the node limit play no part.
        /// </summary>
        public bool IsValid
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return IsSignatureValid && IsNotExpired;
            }
        }

        /// <summary>
        /// A type left at the enum's default (zero) value yields false, and so does Ultimate; any
        /// other type yields true.
        /// </summary>
        public bool RequiresHardwareLicense
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return LicenseType != default(Lanlafen.Licensing.LicenseType) && !(LicenseType == Lanlafen.Licensing.LicenseType.Ultimate);
            }
        }

        /// <summary>
        /// The fields stay at their default values until the caller sets them after construction.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public LicenseInfo()
        {
            InitializeLicenseCheck();
            InitializeInstance(this);
        }

        /// <summary>
        /// Returns a constant true and reads no license state.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool IsFeatureEnabled()
        {
            return true;
        }

        /// <summary>
        /// Returns a constant false and reads no license state.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool IsRevoked()
        {
            return false;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void InitializeLicenseCheck()
        {
            Bootstrap.Bootstrapper.Initialize();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void InitializeInstance(object instance)
        {
            Bootstrap.Bootstrapper.Initialize();
        }
    }
}
