namespace Lanlafen.Licensing.Validator.Service
{
    // The protector's per-instance start-up hook the constructors call: its runtime is not built, so
    // there is nothing to start.
    internal partial class HardwareLicenseInfo
    {
        internal static void InitializeInstance(object instance)
        {
            global::Bootstrap.Initializer.WarmUp();
        }
    }

    internal partial class ValidationResult
    {
        internal static void InitializeInstance(object instance)
        {
            global::Bootstrap.Initializer.WarmUp();
        }
    }

    internal partial class GetHardwareLicenseRequest
    {
        internal static void InitializeInstance(object instance)
        {
            global::Bootstrap.Initializer.WarmUp();
        }
    }
}
