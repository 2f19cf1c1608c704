/*
 * Holds a license's parsed state as public fields, alongside shared label constants, the license
 * file name, hardware-license tags and a compiled key pattern. IsValid and IsRestrictedLicense
 * derive answers from those fields, and ToString dumps them for diagnostics.
 */
using System.Text.RegularExpressions;
using Lanlafen.Licensing;

namespace LicenseModels
{
  public class LicenseDetails
  {
    public const string CompanyNameLabel = "Company Name";
    public const string LicenseNumberLabel = "License Number";
    public const string LicenseTypeLabel = "License Type";
    public const string SubscriptionExpiresLabel = "Subscription Expires";

    public const string LicenseFileName = @"DataObjects.Net.license";
    public const string HardwareLicenseTag = "hwl";
    public const string HardwareLicenseTagV3 = "hwl3";

    /// <summary>
    /// Matches one of six edition prefixes followed by three dash-separated groups of five
    /// uppercase letters or digits, each captured by name; it is typed as object, so callers must
    /// cast it to Regex before matching.
    /// </summary>
    public static object LicenseKeyPattern = new Regex(@"(?<Edition>DOL|DOT|DOE|DOU|DOV|ADO)\-(?<Field1>[A-Z0-9]{5})\-(?<Field2>[A-Z0-9]{5})\-(?<Field3>[A-Z0-9]{5})", RegexOptions.Compiled | RegexOptions.CultureInvariant);

    public int Quantity;
    public bool IsEvaluation;
    public bool IsExpired;
    public bool IsAuthorized;
    public bool IsNetworkLicense;
    public LicenseType LicenseType;
    public object Owner;
    public System.DateTime ExpiryDate;
    public int MaxUsers;
    public int MaxCores;
    public string Tag;

    public bool IsValid
    {
      get {
        if (!IsEvaluation)
          return false;
        if (IsExpired)
          return true;
        if (LicenseType == default(LicenseType))
          return true;
        return IsAuthorized;
      }
    }

    public bool IsRestrictedLicense()
    {
      // An unset (default) type and Ultimate both count as unrestricted; every other type is
      // restricted.
      return LicenseType != default(LicenseType) && LicenseType != LicenseType.Ultimate;
    }

    public override string ToString()
    {
      return string.Format(@"
Valid      : {0}
IsVTS      : {1}
IsVSS      : {2}
IsVE       : {3}
IsVU       : {4}
Kind       : {5}
Expires    : {6}
ExpiryDate : {7}
DaysLeft   : {8}
Css Expires: {9}
", Quantity, IsEvaluation, IsExpired, IsAuthorized, IsNetworkLicense, LicenseType, Owner, ExpiryDate, MaxUsers, MaxCores);
    }
  }
}
