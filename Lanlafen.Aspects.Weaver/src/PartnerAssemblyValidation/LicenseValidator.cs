/*
 * Decides, when constructed for a project, whether the weaver plug-in may run, stores the verdict
 * in IsValid and publishes the instance as Default. The checks run in order and stop at the first
 * that settles the result. A strongly named project assembly carrying the expected token passes at
 * once, and so does a partner reference. Otherwise the local license is read through
 * LicenseHandler and may be checked online, and its expiry must not precede the build date of any
 * supported reference. Each failure goes through HandleError, and EmitWarnings turns repeated use
 * under a community license into logged errors.
 */
namespace PartnerAssemblyValidation
{
  using System;
  using System.Collections.Generic;
  using System.Diagnostics;
  using System.Globalization;
  using System.IO;
  using System.Linq;
  using System.Reflection;
  using JetBrains.Annotations;
  using PostSharp;
  using PostSharp.Extensibility;
  using PostSharp.Sdk.CodeModel;
  using PostSharp.Sdk.Extensibility;
  using Lanlafen.Aspects;
  using Lanlafen.Aspects.Weaver;
  using Lanlafen.Licensing;
  using LicenseManagement;
  using LicenseValidation;

  internal sealed partial class LicenseValidator
  {
    /// <summary>
    /// EmitWarnings increments its counter before comparing it, so calls 1 to 60 are silent and
    /// every call from the 61st on logs the community edition error.
    /// </summary>
    private const int maxWarningsNumber = 60;

    /// <summary>
    /// Reference names that DemoCheckPassed requires, and whose build dates it compares with the
    /// license expiry.
    /// </summary>
    private static readonly string[] supportedReferences;

    /// <summary>
    /// Token that the project assembly must carry for the SKU shortcut, and that every supported
    /// reference must carry.
    /// </summary>
    private static readonly byte[] publicKeyToken;

    private readonly string assemblyLocation;
    private readonly Project project;

    /// <summary>
    /// Set only on the full license path, so the SKU and partner shortcuts leave it false and
    /// EmitWarnings does nothing for them.
    /// </summary>
    private bool isCommunity;
    private int warningsCount;

    public static LicenseValidator Default { get; private set; }

    public bool IsValid { get; private set; }

    public void EmitWarnings()
    {
      if (!isCommunity)
        return;
      warningsCount++;
      if (warningsCount > maxWarningsNumber)
        ErrorLog.Write(MessageLocation.Unknown, SeverityType.Error, Strings.CommunityEditionWarning, new object[0]);
    }

    /// <summary>
    /// Both shortcuts return before any license file is read, so PlugIn.CurrentLicense is not
    /// assigned on those paths.
    /// </summary>
    private bool ValidateLicense()
    {
      if (IsSkuCheckPassed())
        return true;
      if (IsPartnerReferencePresent())
        return true;
      var candidate = new LicenseHandler(assemblyLocation);
      var license = candidate.GetLicense();
      if (!IsLicenseCheckPassed(candidate, license))
        return false;
      if (!DemoCheckPassed(license))
        return false;
      isCommunity = license.LicenseType==LicenseType.Community;
      PlugIn.CurrentLicense = license;
      return true;
    }

    private bool IsLicenseCheckPassed([NotNull] LicenseHandler candidate, [NotNull] LicenseInfo license)
    {
      // IsValid is read again after CheckOnline, because that call may clear IsActivated on the
      // license.
      if (license.IsValid && candidate.IsCheckRequired())
        CheckOnline(candidate, license);
      if (license.IsValid)
        return true;
      HandleError(Strings.RegistrationInfoError, Strings.UrlRegistration);
      return false;
    }

    private void CheckOnline([NotNull] LicenseHandler candidate, [NotNull] LicenseInfo license)
    {
      // No key is sent when the license type is Trial, but expiry, user name and company are
      // still sent.
      string licenseKey = license.LicenseType==LicenseType.Trial ? null : candidate.GetLicenseCode();
      var request = new LicenseVersioning.LicenseInfo(licenseKey, license.ExpirationDate, (string) candidate.AssemblyVersion, (string) candidate.ProductName);
      var result = (LicenseResults.LicenseCheckResult) ValidatorClientFactory.ValidateLicense(request);
      bool? isValid = result.IsValid;
      // Only an explicit false removes the license file and deactivates the license; a null result
      // is handled like true and marks the check as done.
      if (isValid==false) {
        candidate.RemoveLicenseFile();
        license.IsActivated = false;
      }
      else
        candidate.MarkChecked();
    }

    private bool DemoCheckPassed([NotNull] LicenseInfo license)
    {
      List<AssemblyRefDeclaration> supportedAssemblyReferences =
        project.Module.AssemblyRefs.Where(r => supportedReferences.Contains(r.Name)).ToList();
      // Fails when the module has no supported reference, or when any supported reference has a
      // missing or different token.
      if (supportedAssemblyReferences.Count <= 0
        || !supportedAssemblyReferences.All(r => VerifyPublicKeyToken(r.GetPublicKeyToken(), publicKeyToken))) {
        HandleError(Strings.NoReferenceToLicenseCriticalComponent, Strings.MessageSupportEmail);
        return false;
      }
      // The newest build date among the supported references is compared with the expiry. If any
      // one of them was built after the license expired, the check fails.
      DateTime latest = supportedAssemblyReferences.Select(reference => GetAssemblyBuildDate(reference.GetSystemAssembly())).Max();
      if (license.ExpirationDate < latest) {
        HandleError(Strings.ExpiredVersion, license.ExpirationDate.ToLongDateString(), Strings.UrlGetLastVersion);
        return false;
      }
      return true;
    }

    private bool IsSkuCheckPassed()
    {
      return project.Module.Assembly.IsStronglyNamed &&
        VerifyPublicKeyToken(project.Module.Assembly.GetPublicKeyToken(), publicKeyToken);
    }

    private bool VerifyPublicKeyToken(byte[] partnerToken, byte[] sampleToken)
    {
      // An unsigned reference yields a null token and fails here.
      return partnerToken!=null && partnerToken.Length==sampleToken.Length && partnerToken.SequenceEqual(sampleToken);
    }

    private bool IsStandartSupportedReference([NotNull] string partnerAssembly, byte[] partnerToken)
    {
      return project.Module.AssemblyRefs.Any(r => r.Name==partnerAssembly && VerifyPublicKeyToken(r.GetPublicKeyToken(), partnerToken));
    }

    private DateTime GetAssemblyBuildDate([NotNull] Assembly assembly)
    {
      var defaultBuildDate = new DateTime(2010, 1, 1, 0, 0, 0, DateTimeKind.Utc);
      var informationalVersionAttribute =
        assembly.GetCustomAttributes(typeof (AssemblyInformationalVersionAttribute), false)
          .Cast<AssemblyInformationalVersionAttribute>().SingleOrDefault();
      if (informationalVersionAttribute==null)
        return defaultBuildDate;
      string buildVersion = informationalVersionAttribute.InformationalVersion;
      // The date is taken from the last ten characters of the informational version. A shorter
      // string, or one whose tail does not parse as yyyy-MM-dd in the invariant culture, falls
      // back to the fixed UTC default.
      if (buildVersion.Length < "yyyy-MM-dd".Length)
        return defaultBuildDate;
      var buildDateString = buildVersion.Substring(buildVersion.Length - "yyyy-MM-dd".Length);
      DateTime buildDate;
      bool parseAccepted = DateTime.TryParseExact(buildDateString, "yyyy-MM-dd", CultureInfo.InvariantCulture,
        DateTimeStyles.AdjustToUniversal|DateTimeStyles.AssumeUniversal, out buildDate);
      return parseAccepted ? buildDate : defaultBuildDate;
    }

    private void HandleError([NotNull] string message, params object[] args)
    {
      string licenseInfoFile = Path.Combine(Path.GetDirectoryName(assemblyLocation), "LicenseInfo.txt");
      // The info file beside the plug-in is opened only in an interactive Windows session and only
      // if it exists. The error is logged either way.
      if (Environment.UserInteractive
        && Environment.OSVersion.Platform==PlatformID.Win32NT) {
        if (File.Exists(licenseInfoFile)) {
          var processStartInfo = new ProcessStartInfo(licenseInfoFile);
          processStartInfo.UseShellExecute = false;
          Process.Start(processStartInfo);
        }
      }
      ErrorLog.Write(MessageLocation.Unknown, SeverityType.Error, message, args);
    }

    public LicenseValidator([NotNull] Project project)
    {
      this.project = project;
      assemblyLocation = PostSharp.Hosting.Platform.Current.GetAssemblyLocation(typeof (PlugIn).Assembly);
      IsValid = ValidateLicense();
      // Each newly constructed validator replaces the previous Default, and it does so only after
      // its own validation has finished.
      Default = this;
    }
  }
}
