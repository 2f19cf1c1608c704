/*
 * Adds a version and an expiry date to ModelBase; both setters are private, so other code can only
 * read these values.
 */
using System;
using System.ServiceModel;
using System.Windows.Forms;

namespace LicenseDetails
{
  public class LicenseDetail : W0imavCnCdvnixcbUt.ModelBase
  {
    private string version;
    private DateTime expiryDate;

    public string Version
    {
      get
      {
        return version;
      }
      private set
      {
        version = value;
      }
    }

    public DateTime GetExpiryDate()
    {
      return expiryDate;
    }

    private void SetExpiryDate(DateTime e)
    {
      expiryDate = e;
    }
  }
}
