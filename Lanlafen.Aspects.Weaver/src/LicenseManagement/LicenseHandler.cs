/*
 * Works out the license state for the running product: a stored license code is checked and its
 * fields are read, or trial data is built when no code exists, and then each stored activation
 * file is tried against the current hardware identifier. Each check loads a decoded key into the
 * static LicenseService, and the next calls read that shared state, so a load must come before the
 * matching data or hardware lookup. Results and error text build up on one new LicenseInfo per
 * GetLicense call. Separate methods save the code and activation files, delete the activation
 * files, and use a temp file's write time to space out checks to one per day.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using a3esVxTeSupvYo2ZKt;
using Bootstrap;
using LicenseProviders;
using StringTable;
using Lanlafen.Licensing;

namespace LicenseManagement
{
  [LicenseProvider(typeof(ServiceLicenseProvider))]
  public sealed class LicenseHandler
  {
    private readonly string licenseFolder;
    private readonly string lastCheckFilePath;
    public readonly object ProductName;
    public readonly object AssemblyVersion;

    /// <summary>
    /// LicenseManager.Validate runs first, so a refused license provider throws before any path or
    /// file is touched. The value returned by GetHardwareId is stored in ProductName, which is
    /// later compared against each activation key and used in activation file names. If no license
    /// folder sits beside the location, the folder under CommonApplicationData is used. The final
    /// GetLicense(null, null) call runs the trial path once and its result is discarded.
    /// </summary>
    public LicenseHandler(string location)
    {
      LicenseManager.Validate(typeof(LicenseHandler));
      Initializer.WarmUp();
      lastCheckFilePath = Path.Combine(Path.GetTempPath(), ResourceStrings.Get(2882));
      AssemblyVersion = GetApplicationVersion();
      ProductName = LicenseService.GetHardwareId(true, true, false, false);
      licenseFolder = FindLicenseFolder(location) ?? GetApplicationDataFolderPath();
      GetLicense(null, null);
    }

    /// <summary>
    /// When no activation files exist, the result is built from the license code alone. Otherwise
    /// each file is tried in turn and the first activated result is returned. If none activates,
    /// the result from the last file is returned, with that file's error messages.
    /// </summary>
    public LicenseInfo GetLicense()
    {
      string licenseCode = GetLicenseCode();
      string[] files = GetLicenseFiles();
      if (files.Length == 0)
        return GetLicense(licenseCode, null);
      LicenseInfo license = null;
      foreach (string file in files) {
        string activationCode = File.ReadAllText(file);
        license = GetLicense(licenseCode, activationCode);
        if (license.IsActivated)
          return license;
      }
      return license;
    }
    
    /// <summary>
    /// This creates the license folder if it is missing, so a read-only call can still write to
    /// disk. It returns null when there is no code file, which sends InitializeLicense down the
    /// trial path.
    /// </summary>
    public string GetLicenseCode()
    {
      if (!Directory.Exists(licenseFolder))
        Directory.CreateDirectory(licenseFolder);
      string licenseFilePath = Path.Combine(licenseFolder, ResourceStrings.Get(2178));
      if (File.Exists(licenseFilePath))
        return File.ReadAllText(licenseFilePath);
      return null;
    }

    /// <summary>
    /// A new LicenseInfo is made on each call, so error messages from earlier attempts never carry
    /// over.
    /// </summary>
    public LicenseInfo GetLicense(string licenseCode, string activationCode)
    {
      LicenseInfo license = new LicenseInfo();
      InitializeLicense(license, licenseCode);
      CheckActivation(license, activationCode);
      return license;
    }

    private void InitializeLicense(LicenseInfo license, string licenseCode)
    {
      if (string.IsNullOrEmpty(licenseCode))
        InitializeTrialData(license);
      else
        ReadLicenseData(license, licenseCode);
    }

    private void ReadLicenseData(LicenseInfo license, string licenseCode)
    {
      // VerifyLicense must run first, because the dictionary below is read from whatever key it
      // loaded. The fields are read even when the key is invalid; isValid only sets ProductStatus.
      bool isValid = VerifyLicense(license, licenseCode, ResourceStrings.Get(2228));
      Dictionary<string, string> licenseData = SetupLicenseDictionary();
      string userName = DictionaryExtensions.GetValueOrFallback(licenseData,
        ResourceStrings.Get(2246), ResourceStrings.Get(2274));
      string expirationDateText = DictionaryExtensions.GetValueOrFallback(licenseData,
        ResourceStrings.Get(2284), ResourceStrings.Get(2328));
      // With AssumeUniversal and AdjustToUniversal, a date with no zone is taken as UTC, and the
      // result is returned as UTC.
      DateTime expirationDate = DateTime.Parse(expirationDateText,
          DateTimeFormatInfo.InvariantInfo, DateTimeStyles.AdjustToUniversal
      | DateTimeStyles.AssumeUniversal);
      string licenseTypeText = DictionaryExtensions.GetValueOrFallback(licenseData,
        ResourceStrings.Get(2352), ResourceStrings.Get(2380));
      // Enum.Parse is case-sensitive here and throws if the text names no LicenseType member.
      LicenseType licenseType = (LicenseType)Enum.Parse(typeof(LicenseType), licenseTypeText);
      license.UserName = userName;
      license.LicenseType = licenseType;
      license.ExpirationDate = expirationDate;
      license.ProductStatus = isValid;
    }

    private void InitializeTrialData(LicenseInfo license)
    {
      int trialPeriod = LicenseService.GetTrialPeriod();
      int trialDaysUsed = LicenseService.GetTrialDaysUsed();
      DateTime now = DateTime.UtcNow;
      // Example: with a 30-day trial and 10 days used, the expiry is now plus 21 days, cut to
      // midnight UTC.
      DateTime expirationTime = now.AddDays(trialPeriod - trialDaysUsed + 1);
      DateTime expirationDate = expirationTime.Date;
      bool trialIsValid = true;
      if (LicenseService.IsTrialPeriodLimited())
        trialIsValid = trialPeriod >= trialDaysUsed;
      bool buildIsValid = true;
      if (LicenseService.IsBuildExpirationEnabled()) {
        DateTime buildExpirationDate = LicenseService.GetBuildExpirationDate().ToUniversalTime();
        // Only the UTC dates are compared, so the build stays valid through its whole expiry day.
        buildIsValid = buildExpirationDate.Date >= DateTime.UtcNow.Date;
      }
      license.UserName = ResourceStrings.Get(2408);
      license.LicenseType = LicenseType.Trial;
      license.TrialPeriod = trialPeriod;
      license.TrialDaysUsed = trialDaysUsed;
      license.ExpirationDate = expirationDate;
      license.ProductStatus = trialIsValid && buildIsValid;
    }

    private void CheckActivation(LicenseInfo license, string activationCode)
    {
      // Exempt licenses count as activated even when no activation code was given.
      if (license.IsActivationExempt()) {
        license.HasActivationCode = true;
        license.IsActivated = true;
        return;
      }
      bool hasActivationCode = !string.IsNullOrEmpty(activationCode);
      bool isActivated = false;
      if (hasActivationCode && VerifyLicense(license, activationCode, ResourceStrings.Get(2418))) {
        // This reads the hardware ID from the activation key that VerifyLicense just loaded. A
        // mismatch adds a message that shows both values.
        string hardwareId = (string) LicenseService.License_HardwareID;
        bool hardwareMatches = hardwareId == (string) ProductName;
        string message = string.Format(ResourceStrings.Get(2438), ProductName, hardwareId);
        AddErrorMessage(license, hardwareMatches, message);
        if (hardwareMatches)
          isActivated = true;
      }
      license.HasActivationCode = hasActivationCode;
      license.IsActivated = isActivated;
    }

    private bool VerifyLicense(LicenseInfo license, string code, string codeName)
    {
      byte[] data;
      // Any exception here counts as a format error, and the key is then never loaded.
      try {
        data = Convert.FromBase64String(code.Trim());
      }
      catch {
        AddErrorMessage(license, false, string.Format(ResourceStrings.Get(2664), codeName));
        return false;
      }
      LicenseService.LoadLicenseKey(data);
      bool licenseValid = LicenseService.IsLicenseKeyValid();
      AddErrorMessage(license, licenseValid, string.Format(ResourceStrings.Get(2740), codeName));
      return licenseValid;
    }

    private static string GetApplicationDataFolderPath()
    {
        return Path.Combine(
          Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
          ResourceStrings.Get(2820)
        );
    }

    private static string FindLicenseFolder(string location)
    {
      string directoryName = Path.GetDirectoryName(location);
      string basePath = Path.GetFullPath(Path.Combine(directoryName, ResourceStrings.Get(2854)));
      string licenseFolderPath = Path.Combine(basePath, ResourceStrings.Get(2862));
      if (Directory.Exists(licenseFolderPath))
        return licenseFolderPath;
      return null;
    }

    public void SaveLicenseCode(string licenseCode)
    {
      string fileLocation = Path.Combine(licenseFolder, ResourceStrings.Get(2544));
      File.WriteAllText(fileLocation, licenseCode);
    }

    public void Unlock(string activationCode)
    {
      string fileLocation = Path.Combine(licenseFolder,
        string.Format(ResourceStrings.Get(2594), ProductName, ResourceStrings.Get(2612)));
      File.WriteAllText(fileLocation, activationCode);
    }

    public void RemoveLicenseFile()
    {
      string[] strArray;
      int num;
      strArray = GetLicenseFiles();
      num = 0;
      while (num < strArray.Length) {
        string licenseFileName = strArray[num];
        File.Delete(licenseFileName);
        num++;
      }
    }

    public bool IsCheckRequired()
    {
      try {
        DateTime lastCheckTime = File.GetLastWriteTimeUtc(lastCheckFilePath);
        DateTime now = DateTime.UtcNow;
        if (lastCheckTime > now)
          return true;
        // If the file is missing, GetLastWriteTimeUtc returns a 1601 date, so a check is required.
        // A write time in the future also forces a check.
        return now > lastCheckTime + TimeSpan.FromDays(1);
      }
      catch {
        return true;
      }
    }

    public void MarkChecked()
    {
      try {
        // Opening with FileMode.Create refreshes the write time that IsCheckRequired reads.
        // Failures are swallowed, so the next check stays due.
        new FileStream(lastCheckFilePath, FileMode.Create, FileAccess.Write,
          FileShare.Write
        ).Dispose();
      }
      catch (Exception) { }
    }

    private string[] GetLicenseFiles()
    {
      // Both patterns go through the same name format with ProductName, so only activation files
      // for the current hardware ID are found.
      return Enumerable.Concat<string>(FindLicenseFiles(ResourceStrings.Get(2624)),
        FindLicenseFiles(ResourceStrings.Get(2636))).ToArray();
    }

    private IEnumerable<string> FindLicenseFiles(string pattern)
    {
        return Directory.GetFiles(licenseFolder, string.Format(ResourceStrings.Get(2646), ProductName, pattern));
    }

    private Dictionary<string, string> SetupLicenseDictionary()
    {
      Dictionary<string, string> dictionary = new Dictionary<string, string>();
      for (int i = 0; i < LicenseService.GetLicenseData().Count; i++)
      {
        string key = LicenseService.GetLicenseData().GetKey(i).ToString();
        string value = LicenseService.GetLicenseData().GetByIndex(i).ToString();
        // Entries are copied by position, and Add throws if two keys map to the same string.
        dictionary.Add(key, value);
      }
      return dictionary;
    }

    private static void AddErrorMessage(LicenseInfo license, bool isValid, string message)
    {
      if (isValid)
        return;
      // The first message is stored as it is, and later ones each go on a new line.
      if (string.IsNullOrEmpty(license.ErrorMessage))
        license.ErrorMessage = string.Empty;
      else
        license.ErrorMessage = license.ErrorMessage + Environment.NewLine;
      license.ErrorMessage = license.ErrorMessage + message;
    }

    private static string GetApplicationVersion()
    {
      Assembly executingAssembly = Assembly.GetExecutingAssembly();
      var customAttributes = executingAssembly.GetCustomAttributes(typeof(AssemblyFileVersionAttribute), false);
      var assemblyFileVersionAttribute =
        Enumerable.First(Enumerable.Cast<AssemblyFileVersionAttribute>(customAttributes));
      string version;
      version = assemblyFileVersionAttribute.Version;
      return version;
    }
  }
}
