/*
 * Requests a hardware-bound license from a remote service and, if one comes back, checks it and
 * stores it. Execute reads the stored license text from the LicenseManager2 behind A7brMLvoy and
 * wraps it with the machine's hardware id in a MachineReport. It then sends the report through
 * LicenseServiceHelper. A successful response's code goes to ValidateHardwareLicense, which is
 * protected so derived readers can feed it a hardware license from another source.
 */
using System.Collections.Generic;
using App.Licensing2;
using Diagnostics;
using ErrorReporting;
using jaSGqrplax850rmv4T;
using LicenseValidation;
using Validation;

namespace Licensing.FileHandling
{
    internal class LicenseFileHandlerBase : LicenseTask
    {
        private object additionalInfo;

        public LicenseFileHandlerBase(string additionalInfo)
        {
            this.additionalInfo = additionalInfo;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void Execute()
        {
            Dictionary<string, object> context = new Dictionary<string, object>();
            string licenseText = ((LicenseManager2)A7brMLvoy).ReadLicenseText();

            // Without license text there is nothing to send, so the result is passed on and
            // Execute returns before any service call.
            if (licenseText == null)
            {
                context.Add(ResourceStrings.StringTable.oKmsK9LhMR(728), true);
                context.Add(ResourceStrings.StringTable.oKmsK9LhMR(748), ResourceStrings.StringTable.oKmsK9LhMR(762));
                clN6iwuZcE(context);
                return;
            }

            string hardwareId = (string)((LicenseManager2)A7brMLvoy).HardwareId;
            MachineReport report;
            // An empty string counts the same as null here, so the three-argument MachineReport is
            // built only when extra information is actually given.
            if (string.IsNullOrEmpty((string)additionalInfo))
            {
                report = new MachineReport(licenseText, hardwareId);
            }
            else
            {
                report = new MachineReport(licenseText, hardwareId, (string)additionalInfo);
            }

            ValidationError2 response = (ValidationError2)LicenseServiceHelper.RequestHardwareLicense(report);
            if (!((ErrorBase)response).HasError)
            {
                context = ValidateHardwareLicense((string)response.ReadCode());
            }
            else
            {
                context.Add(ResourceStrings.StringTable.oKmsK9LhMR(914), true);
                context.Add(ResourceStrings.StringTable.oKmsK9LhMR(934), ((ErrorBase)response).ErrorText);
            }

            clN6iwuZcE(context);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected Dictionary<string, object> ValidateHardwareLicense(string hardwareLicense)
        {
            Dictionary<string, object> context = new Dictionary<string, object>();
            // The license text is read again rather than passed in, so a derived caller's hardware
            // license is paired with whatever text the manager currently holds.
            string licenseText = ((LicenseManager2)A7brMLvoy).ReadLicenseText();
            LicenseInfo licInfo = ((LicenseManager2)A7brMLvoy).BuildLicense(licenseText, hardwareLicense);
            // All three checks must pass before the hardware license is saved: a signed, bound but
            // expired license is rejected and returns its hardware id with the flag.
            if (licInfo.IsSignatureValid && licInfo.IsHardwareBound && licInfo.IsNotExpired)
            {
                ((LicenseManager2)A7brMLvoy).SaveHardwareLicense(hardwareLicense);
                context.Add(ResourceStrings.StringTable.oKmsK9LhMR(948), false);
                return context;
            }

            context.Add(ResourceStrings.StringTable.oKmsK9LhMR(968), true);
            context.Add(ResourceStrings.StringTable.oKmsK9LhMR(988), licInfo.HardwareId);
            return context;
        }
    }
}
