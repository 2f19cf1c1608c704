/*
 * Gathers the current license state into a dictionary for clN6iwuZcE. Two entries are always
 * added, a false flag and the hardware id, and seven license fields follow when LoadLicense
 * returns a license, so the result holds 2 or 9 entries.
 */
using System.Collections.Generic;
using App.Licensing2;
using jaSGqrplax850rmv4T;

namespace Licensing.StatusReport
{
  internal class LicenseStatusReport : LicenseTask
  {
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public override void Execute()
    {
      string hardwareId = (string)((LicenseManager2)A7brMLvoy).HardwareId;
      // A null result skips the license fields rather than failing.
      LicenseInfo licInfo = (LicenseInfo)((LicenseManager2)A7brMLvoy).LoadLicense();
      Dictionary<string, object> context = new Dictionary<string, object>();
      context.Add(ResourceStrings.StringTable.oKmsK9LhMR(456), false);
      context.Add(ResourceStrings.StringTable.oKmsK9LhMR(476), hardwareId);
      if (licInfo != null)
      {
        context.Add(ResourceStrings.StringTable.oKmsK9LhMR(500), licInfo.LicensePayload);
        context.Add(ResourceStrings.StringTable.oKmsK9LhMR(520), licInfo.LicenseType.ToString());
        // Only the date part of the expiration is kept, so any time of day is dropped.
        context.Add(ResourceStrings.StringTable.oKmsK9LhMR(546), licInfo.ExpirationDate.Date);
        context.Add(ResourceStrings.StringTable.oKmsK9LhMR(566), licInfo.IsSignatureValid);
        context.Add(ResourceStrings.StringTable.oKmsK9LhMR(598), licInfo.IsHardwareBound);
        context.Add(ResourceStrings.StringTable.oKmsK9LhMR(638), licInfo.IsNotExpired);
        context.Add(ResourceStrings.StringTable.oKmsK9LhMR(678), licInfo.RequiresHardwareLicense);
      }

      clN6iwuZcE(context);
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public LicenseStatusReport()
    {
      Bootstrap.Bootstrapper.Initialize();
    }
  }
}
