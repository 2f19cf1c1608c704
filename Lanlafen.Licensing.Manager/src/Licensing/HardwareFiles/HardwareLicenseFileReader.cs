/*
 * Reads a hardware license from a file and checks it with the inherited ValidateHardwareLicense
 * instead of requesting one from the service. Execute is overridden, so the base's service path
 * never runs for this reader, and base(null) leaves the base's extra information unset.
 */
using System.Collections.Generic;
using System.IO;
using Licensing.FileHandling;

namespace Licensing.HardwareFiles
{
    internal class HardwareLicenseFileReader : LicenseFileHandlerBase
    {
        private object licenseFilePath;

        public HardwareLicenseFileReader(string licenseFilePath)
            : base(null)
        {
            this.licenseFilePath = licenseFilePath;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void Execute()
        {
            Dictionary<string, object> context = new Dictionary<string, object>();

            if (File.Exists((string)licenseFilePath))
            {
                string licenseText = ReadLicenseFile();
                // Hardware licenses are expected to be short: a 1,500-character file is validated,
                // while a 2,500-character one gets the LooksLikeNotHardwareLicense message filled
                // with this machine's hardware id.
                if (licenseText.Length <= 2000)
                {
                    context = ValidateHardwareLicense(licenseText);
                }
                else
                {
                    context.Add(ResourceStrings.StringTable.oKmsK9LhMR(1088), true);
                    context.Add(ResourceStrings.StringTable.oKmsK9LhMR(1108), string.Format(Lanlafen.Licensing.Manager.Properties.Resources.LooksLikeNotHardwareLicense, ((LicenseManager2)A7brMLvoy).HardwareId));
                }
            }
            else
            {
                context.Add(ResourceStrings.StringTable.oKmsK9LhMR(1002), true);
                // The message names the path that was not found.
                context.Add(ResourceStrings.StringTable.oKmsK9LhMR(1022), string.Format(ResourceStrings.StringTable.oKmsK9LhMR(1036), licenseFilePath));
            }

            clN6iwuZcE(context);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private string ReadLicenseFile()
        {
            // This is the same whole-file read as in the company reader; the usings close both
            // objects even if reading throws.
            using (FileStream stream = File.OpenRead((string)licenseFilePath))
            using (StreamReader reader = new StreamReader(stream))
            {
                return reader.ReadToEnd();
            }
        }
    }
}
