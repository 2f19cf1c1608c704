/*
 * Adds to ValidatableBase a hardware license string that other code can read but only this class
 * sets.
 */
using System;
using System.Windows.Forms;

namespace LicenseResults
{
  public class LicenseResult : Validation.ValidatableBase
  {
    private String hardwareLicense;

    public String GetHardwareLicense()
    {
      return hardwareLicense;
    }

    private void SetHardwareLicense(String e)
    {
      hardwareLicense = e;
    }
  }
}
