/*
 * Checks a company license file on disk and reports the result as a string-keyed dictionary,
 * handed to clN6iwuZcE once at the end of Execute. A missing file or a short text each yields a
 * two-entry message. Only a long enough text reaches ValidateCompanyLicense, which builds the
 * license through the LicenseManager2 held in A7brMLvoy.
 */
using System.Collections.Generic;
using System.IO;
using App.Licensing2;
using jaSGqrplax850rmv4T;

namespace Licensing.CompanyFiles
{
    internal class CompanyLicenseFileReader : LicenseTask
    {
        private object licenseFilePath;

        public CompanyLicenseFileReader(string licenseFilePath)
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
                // Length decides whether the text is parsed: a 2,500-character file is validated,
                // while a 1,500-character one is reported with LooksLikeNotCompanyLicense and
                // never parsed.
                if (licenseText.Length >= 2000)
                {
                    context = ValidateCompanyLicense(licenseText);
                }
                else
                {
                    context.Add(ResourceStrings.StringTable.oKmsK9LhMR(1220), ResourceStrings.StringTable.oKmsK9LhMR(1240));
                    context.Add(ResourceStrings.StringTable.oKmsK9LhMR(1252), Lanlafen.Licensing.Manager.Properties.Resources.LooksLikeNotCompanyLicense);
                }
            }
            else
            {
                context.Add(ResourceStrings.StringTable.oKmsK9LhMR(1122), ResourceStrings.StringTable.oKmsK9LhMR(1142));
                context.Add(ResourceStrings.StringTable.oKmsK9LhMR(1154), string.Format(ResourceStrings.StringTable.oKmsK9LhMR(1168), licenseFilePath));
            }

            clN6iwuZcE(context);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private string ReadLicenseFile()
        {
            // Both usings close the reader and the stream even if ReadToEnd throws.
            using (FileStream stream = File.OpenRead((string)licenseFilePath))
            using (StreamReader reader = new StreamReader(stream))
            {
                return reader.ReadToEnd();
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private Dictionary<string, object> ValidateCompanyLicense(string licenseText)
        {
            Dictionary<string, object> context = new Dictionary<string, object>();
            // The null second argument builds the license from the text alone, with no hardware
            // license attached.
            LicenseInfo licInfo = ((LicenseManager2)A7brMLvoy).BuildLicense(licenseText, null);
            if (licInfo.IsSignatureValid)
            {
                // Only a nonzero license type is saved; with type zero a valid signature yields
                // the same result entry but writes nothing.
                if ((int)licInfo.LicenseType != 0)
                {
                    ((LicenseManager2)A7brMLvoy).SaveLicenseFile(licenseText);
                }
                context.Add(ResourceStrings.StringTable.oKmsK9LhMR(1266), false);
                return context;
            }

            // On a bad signature the result also carries the license's own hardware id.
            context.Add(ResourceStrings.StringTable.oKmsK9LhMR(1286), true);
            context.Add(ResourceStrings.StringTable.oKmsK9LhMR(1306), licInfo.HardwareId);
            return context;
        }
    }
}
