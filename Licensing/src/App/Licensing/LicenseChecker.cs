/*
 * LicenseChecker builds LicenseDetails records by loading licence text into ProtectionStatus and
 * then reading its flags, evaluation counters and key/value list, and it manages the licence files
 * in one directory. The constructor picks that directory and fills LicenseKey from the hardware
 * id, which then names per-machine key files and is compared with the id a key licence carries.
 * FindLicense is the main entry: it reads the shared licence file, tries each key file in turn,
 * and returns the first record marked authorized. Results come from ProtectionStatus after each
 * load, so loading and querying must stay in that order.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Extensions;
using LicenseModels;
using Lanlafen.Licensing;
using v;

namespace App.Licensing
{
  public partial class LicenseChecker
  {
    private readonly LicenseDetails baseLicense;
    private readonly string licenseDirectory;
    public readonly object LicenseKey;
    public readonly object AssemblyVersion;

    public LicenseChecker(string licensePath)
    {
      InitializeInstance(this);
      AssemblyVersion = GetProductVersion();
      LicenseKey = ProtectionStatus.GetHardwareId(true, true, false, false);
      // A relative folder next to licensePath wins when it exists; otherwise the
      // CommonApplicationData folder is used.
      licenseDirectory = ResolveLicensePathAlias(licensePath) ?? GetDefaultLicenseDirectory();
      // baseLicense is still null while this record is built, so the record's IsExpired comes out
      // false here.
      baseLicense = BuildLicenseRecord(null, null);
    }

    public string ReadLicenseFile()
    {
      // Reading also creates the directory, so later writes to it need no check of their own.
      if (!Directory.Exists(licenseDirectory))
        Directory.CreateDirectory(licenseDirectory);
      var path = Path.Combine(licenseDirectory, ResourceKeys.GetString(4068));
      if (!File.Exists(path))
        return null;
      return File.ReadAllText(path);
    }

    public LicenseDetails BuildLicenseRecord(string licenseData, string key)
    {
      var license = new LicenseDetails();
      FillLicenseDetails(license, licenseData);
      ValidateKey(license, key);
      return license;
    }

    /// <summary>
    /// Messages for failed checks are added to license.Tag. Enum.Parse and int.Parse throw on an
    /// unknown type name or non-numeric quantity, and an empty quantity becomes -1.
    /// </summary>
    private void FillLicenseDetails(LicenseDetails license, string licenseData)
    {
      if (!string.IsNullOrEmpty(licenseData))
        LoadLicenseData(license, licenseData, ResourceKeys.GetString(4118));

      var values = ReadKeyValues();
      var owner = DictionaryExtensions.GetValueOrDefault<string, string>(values, ResourceKeys.GetString(4136));
      var typeName = DictionaryExtensions.GetValueOrDefault<string, string>(values, ResourceKeys.GetString(4164));
      var quantityText = DictionaryExtensions.GetValueOrDefault<string, string>(values, ResourceKeys.GetString(4192));
      var expiryText = DictionaryExtensions.GetValueOrDefault<string, string>(values, ResourceKeys.GetString(4224))
        ?? ResourceKeys.GetString(4268);

      var licenseType = string.IsNullOrEmpty(typeName)
        ? LicenseType.Trial
        : (LicenseType) Enum.Parse(typeof(LicenseType), typeName);
      var quantity = string.IsNullOrEmpty(quantityText) ? -1 : int.Parse(quantityText);

      var valid = ProtectionStatus.IsLicensed();
      AppendMessageIfFalse(license, valid, ResourceKeys.GetString(4292));

      var evaluationDays = ProtectionStatus.GetEvaluationDays();
      var evaluationDaysUsed = ProtectionStatus.GetEvaluationDaysUsed();

      DateTime expiryDate;
      // With an evaluation lock, expiry counts from today: 30 days with 10 used gives today plus
      // 21 days.
      if (ProtectionStatus.IsEvaluationLockEnabled())
        expiryDate = DateTime.Now.Date.ToUniversalTime().AddDays(evaluationDays - evaluationDaysUsed + 1);
      else
        expiryDate = DateTime.Parse(expiryText, DateTimeFormatInfo.InvariantInfo);

      var isExpired = baseLicense != null && baseLicense.IsEvaluation;

      if (!valid)
      {
        // Only reached when the loaded licence is not licensed. Evaluation passes while days used
        // do not exceed the allowance, so 30 of 30 still passes.
        valid = ProtectionStatus.IsEvaluationLockEnabled() && evaluationDays >= evaluationDaysUsed;
        AppendMessageIfFalse(license, valid, ResourceKeys.GetString(4378));
        if (valid && ProtectionStatus.IsExpirationDateLockEnabled())
        {
          var expiration = ProtectionStatus.GetExpirationDate().ToUniversalTime();
          valid = expiration.Date >= DateTime.UtcNow.Date;
          AppendMessageIfFalse(license, valid, ResourceKeys.GetString(4432));
        }
      }

      license.Quantity = quantity;
      license.IsEvaluation = valid;
      license.LicenseType = licenseType;
      license.ExpiryDate = expiryDate;
      license.MaxUsers = evaluationDays;
      license.MaxCores = evaluationDaysUsed;
      license.Owner = owner;
      license.IsExpired = isExpired;
    }

    private void ValidateKey(LicenseDetails license, string key)
    {
      // Ultimate skips the key file entirely and is marked network and authorized.
      if (license.LicenseType == LicenseType.Ultimate)
      {
        license.IsNetworkLicense = true;
        license.IsAuthorized = true;
        return;
      }

      var authorized = false;
      var hasKey = !string.IsNullOrEmpty(key);
      if (hasKey)
      {
        LoadLicenseData(license, key, ResourceKeys.GetString(4490));
        if (ProtectionStatus.IsLicensed())
        {
          var hardwareId = ProtectionStatus.License_HardwareID;
          // Authorization needs the id inside the loaded key licence to equal this machine's
          // LicenseKey; a mismatch records both ids in Tag.
          var matches = hardwareId == (string) LicenseKey;
          AppendMessageIfFalse(license, matches, string.Format(ResourceKeys.GetString(4510), LicenseKey, hardwareId));
          if (matches)
            authorized = true;
        }
      }
      license.IsNetworkLicense = hasKey;
      license.IsAuthorized = authorized;
    }

    /// <summary>
    /// When no key file exists, the shared licence alone decides. Otherwise the files are tried in
    /// GetLicenseFiles order, and if none authorizes, the record from the last file is returned.
    /// </summary>
    public LicenseDetails FindLicense()
    {
      var licenseData = ReadLicenseFile();
      var files = GetLicenseFiles();
      if (files.Length == 0)
        return BuildLicenseRecord(licenseData, null);

      LicenseDetails license = null;
      foreach (var file in files)
      {
        var key = File.ReadAllText(file);
        license = BuildLicenseRecord(licenseData, key);
        if (license.IsAuthorized)
          return license;
      }
      return license;
    }

    public void WriteLicenseFile(string content)
    {
      var path = Path.Combine(licenseDirectory, ResourceKeys.GetString(4616));
      File.WriteAllText(path, content);
    }

    public void WriteKeyLicenseFile(string content)
    {
      // The file name is formatted from LicenseKey, so FindFiles can later find it by the same
      // key.
      var path = Path.Combine(licenseDirectory, string.Format(ResourceKeys.GetString(4666), LicenseKey, ResourceKeys.GetString(4684)));
      File.WriteAllText(path, content);
    }

    public void DeleteLicenseFiles()
    {
      foreach (var file in GetLicenseFiles())
        File.Delete(file);
    }

    public bool PassesRandomCheck()
    {
      // The seed is the current millisecond (0 to 999), and the same seed always yields the same
      // number, so the result depends only on that millisecond.
      return new Random(DateTime.Now.Millisecond).Next(0, 100) == 31;
    }

    private string[] GetLicenseFiles()
    {
      // Files matching the first extension come before those matching the second, which sets the
      // order FindLicense tries them in.
      return FindFiles(ResourceKeys.GetString(4696)).Concat(FindFiles(ResourceKeys.GetString(4708))).ToArray();
    }

    private IEnumerable<string> FindFiles(string extension)
    {
      return Directory.GetFiles(licenseDirectory, string.Format(ResourceKeys.GetString(4718), LicenseKey, extension));
    }

    private Dictionary<string, string> ReadKeyValues()
    {
      var values = new Dictionary<string, string>();
      for (int i = 0; i < ProtectionStatus.GetKeyValueList().Count; i++)
      {
        string key = ProtectionStatus.GetKeyValueList().GetKey(i).ToString();
        string value = ProtectionStatus.GetKeyValueList().GetByIndex(i).ToString();
        // Dictionary.Add throws if the list holds the same key twice.
        values.Add(key, value);
      }
      return values;
    }

    /// <summary>
    /// Joins messages with newlines: an empty Tag becomes "B", and "A" becomes "A", a newline, then
    /// "B".
    /// </summary>
    private static void AppendMessageIfFalse(LicenseDetails license, bool condition, string message)
    {
      if (condition)
        return;
      if (!string.IsNullOrEmpty(license.Tag))
        license.Tag = license.Tag + Environment.NewLine;
      else
        license.Tag = string.Empty;
      license.Tag = license.Tag + message;
    }

    private static string GetProductVersion()
    {
      var attribute = Assembly.GetExecutingAssembly()
        .GetCustomAttributes(typeof(AssemblyFileVersionAttribute), false)
        .Cast<AssemblyFileVersionAttribute>()
        .First();
      // First throws when the assembly has no AssemblyFileVersionAttribute.
      return attribute.Version;
    }

    private void LoadLicenseData(LicenseDetails license, string data, string source)
    {
      byte[] bytes;
      try
      {
        // The data is trimmed first, so whitespace around base64 text still decodes.
        bytes = Convert.FromBase64String(data.Trim());
      }
      catch
      {
        AppendMessageIfFalse(license, false, string.Format(ResourceKeys.GetString(4736), source));
        // On bad base64 the method returns before ProtectionStatus.LoadLicense is called, leaving
        // only the message.
        return;
      }
      ProtectionStatus.LoadLicense(bytes);
      AppendMessageIfFalse(license, ProtectionStatus.IsLicensed(), string.Format(ResourceKeys.GetString(4812), source));
    }

    private static void InitializeInstance(object instance)
    {
      App.Bootstrap.Bootstrapper.EmptyHook();
    }

    private static string GetDefaultLicenseDirectory()
    {
      return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), ResourceKeys.GetString(4892));
    }

    private static string ResolveLicensePathAlias(string path)
    {
      var directory = Path.GetDirectoryName(path);
      var basePath = Path.GetFullPath(Path.Combine(directory, ResourceKeys.GetString(4926)));
      var licensePath = Path.Combine(basePath, ResourceKeys.GetString(4934));
      // Returning null makes the constructor fall back to the default directory.
      if (!Directory.Exists(licensePath))
        return null;
      return licensePath;
    }
  }
}
