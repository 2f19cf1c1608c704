/*
 * Decides whether the weaver may run under the current license and publishes the result through
 * the static Current instance and IsValid. The constructor records the project and the plug-in's
 * location, then runs Validate. Validate checks the steps in order and stops at the first one that
 * settles the result: a vendor-signed project, a skippable check, the OEM validator stages, the
 * license state, and the partner-assembly (sponsor) check. A community license is flagged only
 * after every check passes, and CountUsage then reports a fatal error after more than 60 counted
 * uses.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using I7pnHauEftBWElC7mL;
using dltwltVtJ2ygX7otqj;
using LicenseManagement;
using LicenseModels;
using LicenseValidation;
using StringTable;
using Lanlafen.Aspects;
using Lanlafen.Aspects.Weaver;
using Lanlafen.Aspects.Weaver.ExtensionBase;
using Lanlafen.Licensing;
using PostSharp;
using PostSharp.Extensibility;
using PostSharp.Hosting;
using PostSharp.Sdk.CodeModel;
using PostSharp.Sdk.Extensibility;

namespace App.Licensing
{
  internal sealed partial class LicenseValidator
  {
    /// <summary>
    /// Simple names of referenced assemblies that CheckSponsor treats as partners.
    /// </summary>
    private static readonly string[] partnerAssemblyNames;
    private static readonly byte[] vendorToken;
    /// <summary>
    /// Number of CountUsage calls made so far; it only grows while community is true.
    /// </summary>
    private int countdown;
    private readonly string assemblyLocation;
    private readonly Project project;
    /// <summary>
    /// Set only at the very end of a successful Validate, so a failed validation never enables the
    /// usage limit.
    /// </summary>
    private bool community;

    public static LicenseValidator Current { get; private set; }

    public bool IsValid { get; private set; }

    public void CountUsage()
    {
      // Only community licenses are counted; every other license returns without changing
      // countdown.
      if (!community)
        return;

      countdown++;
      // The 61st counted call and every call after it write a fatal error.
      if (countdown > 60)
        ErrorLog.Write(MessageLocation.Unknown, SeverityType.Fatal, ResourceStrings.f2ZLu9HUqh(566), new object[0]);
    }

    private bool Validate()
    {
      if (IsVendorSigned())
        return true;

      if (CanSkipLicenseCheck())
        return true;

      LicenseHandler handler = new LicenseHandler(assemblyLocation);
      // The license is loaded once here and shared by every later check in this method.
      LicenseInfo license = (LicenseInfo) handler.tcXLEkEdu7();

      if (license.TbyLh39meS == LicenseType.OemUltimate) {
        string validatorAssemblyName = string.Format(ResourceStrings.f2ZLu9HUqh(920),
          ResourceStrings.f2ZLu9HUqh(1030), ResourceStrings.f2ZLu9HUqh(1100), ResourceStrings.f2ZLu9HUqh(1118));

        Assembly validatorAssembly;
        if (!TryLoadAssembly(validatorAssemblyName, out validatorAssembly))
          return false;

        // Each ValidatorStageAttribute on the loaded assembly names a stage type, and one instance
        // of each is created through its parameterless constructor.
        List<ValidatorStage> stages = validatorAssembly
          .GetCustomAttributes(typeof (ValidatorStageAttribute), false)
          .Cast<ValidatorStageAttribute>()
          .Select(a => Activator.CreateInstance(a.StageType))
          .Cast<ValidatorStage>()
          .ToList();

        // An empty stage list is logged but does not return here; All over an empty list is true,
        // so the next check also fails.
        if (stages.Count == 0)
          ErrorLog.Write(MessageLocation.Of(MethodBase.GetCurrentMethod()), SeverityType.Error,
            ResourceStrings.f2ZLu9HUqh(1156), new object[0]);

        // Validation fails only when no stage accepts the project; a single stage returning true
        // is enough.
        if (stages.All(s => !s.Validate(project))) {
          ErrorLog.Write(MessageLocation.Of(MethodBase.GetCurrentMethod()), SeverityType.Error,
            ResourceStrings.f2ZLu9HUqh(1246), new object[0]);
          return false;
        }
      }

      if (!CheckLicenseState(handler, license))
        return false;

      if (!CheckSponsor(license))
        return false;

      community = license.TbyLh39meS == LicenseType.Community;
      return true;
    }

    private bool CheckSponsor(LicenseInfo license)
    {
      List<AssemblyRefDeclaration> partners = project.Module.AssemblyRefs
        .Where(partner => partnerAssemblyNames.Contains(partner.Name)).ToList();

      // There must be at least one partner reference, and every partner must carry the vendor
      // token; a project with no partners fails here.
      if (partners.Count <= 0 || !partners.All(partner => TokenEquals(partner.GetPublicKeyToken(), vendorToken))) {
        EmitError(ResourceStrings.f2ZLu9HUqh(1330), ResourceStrings.f2ZLu9HUqh(1388));
        return false;
      }

      // The latest build date among all partners is the one the license must cover.
      DateTime latestPartnerBuild = partners.Select(partner => GetValidUntilDate(partner.GetSystemAssembly())).Max();

      // For example, if two partners yield dates A and B with B later, the license date must be on
      // or after B, even when it already covers A.
      if (license.OFQLxop8ST < latestPartnerBuild) {
        EmitError(ResourceStrings.f2ZLu9HUqh(1422), license.OFQLxop8ST.ToLongDateString(), ResourceStrings.f2ZLu9HUqh(1568));
        return false;
      }

      return true;
    }

    private bool IsVendorSigned()
    {
      // Both the strong-name flag and a matching token are required.
      return project.Module.Assembly.IsStronglyNamed
        && TokenEquals(project.Module.Assembly.GetPublicKeyToken(), vendorToken);
    }

    private bool IsReferenced(string partnerAssembly, byte[] partnerToken)
    {
      return project.Module.AssemblyRefs.Any(r => r.Name == partnerAssembly
        && TokenEquals(r.GetPublicKeyToken(), partnerToken));
    }

    private DateTime GetValidUntilDate(Assembly assembly)
    {
      // Fallback date used when no usable date can be read from the assembly.
      DateTime date = new DateTime(2010, 1, 1, 0, 0, 0, DateTimeKind.Utc);
      // SingleOrDefault returns null when the attribute is absent, which takes the fallback below.
      AssemblyInformationalVersionAttribute attribute = assembly
        .GetCustomAttributes(typeof (AssemblyInformationalVersionAttribute), false)
        .Cast<AssemblyInformationalVersionAttribute>()
        .SingleOrDefault();
      if (attribute == null)
        return date;

      string version = attribute.InformationalVersion;
      if (version.Length < ResourceStrings.f2ZLu9HUqh(1628).Length)
        return date;

      // The date is read from the trailing characters of the informational version, parsed exactly
      // as UTC; a parse failure gives the fallback date.
      string datePart = version.Substring(version.Length - ResourceStrings.f2ZLu9HUqh(1652).Length);
      DateTime dateTime;
      return DateTime.TryParseExact(datePart, ResourceStrings.f2ZLu9HUqh(1676), CultureInfo.InvariantCulture,
                                    DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal, out dateTime)
        ? dateTime
        : date;
    }

    private bool TokenEquals(byte[] a, byte[] b)
    {
      // A null or different-length first token compares unequal without comparing its bytes.
      return a != null && a.Length == b.Length && a.SequenceEqual(b);
    }

    private bool CheckLicenseState(LicenseHandler handler, LicenseInfo license)
    {
      // The online check runs only for a license that is already valid and only when the handler's
      // condition holds; license.IsValid is read again afterwards.
      if (license.IsValid && handler.aMrLBjQxoV())
        VerifyWithService(handler, license);

      if (license.IsValid)
        return true;

      EmitError(ResourceStrings.f2ZLu9HUqh(1700), ResourceStrings.f2ZLu9HUqh(1754));
      return false;
    }

    private void VerifyWithService(LicenseHandler handler, LicenseInfo license)
    {
      // The default license type sends a null serial.
      string serial = license.TbyLh39meS == default(LicenseType) ? null : (string) handler.eYlLOaV0pf();
      LicenseDetails details = new LicenseDetails(serial, license.OFQLxop8ST,
        (string) handler.AssemblyVersion, (string) handler.ProductName);
      LicenseResult result = (LicenseResult) ValidatorServiceHelper.CheckLicense2(details);

      // On a rejection the license flag is cleared and the handler gets a different follow-up call
      // than on acceptance.
      if (result.IsValid == false) {
        handler.fPHLQMYEIF();
        license.gjtLRuuZpT = false;
      }
      else
        handler.I2cLllW92f();
    }

    private void EmitError(string errorMessageSlug, params object[] args)
    {
      string path = Path.GetDirectoryName(assemblyLocation);
      string fileName = Path.Combine(path, ResourceStrings.f2ZLu9HUqh(1788));

      // The helper program next to the plug-in is started only in an interactive session on
      // Windows NT and only if the file exists; the fatal error is written either way.
      if (Environment.UserInteractive && Environment.OSVersion.Platform == PlatformID.Win32NT
        && File.Exists(fileName)) {
        ProcessStartInfo startInfo = new ProcessStartInfo(fileName);
        startInfo.UseShellExecute = false;
        Process.Start(startInfo);
      }

      ErrorLog.Write(MessageLocation.Unknown, SeverityType.Fatal, errorMessageSlug, args);
    }

    private bool TryLoadAssembly(string assemblyName, out Assembly assembly)
    {
      assembly = null;
      try {
        assembly = Assembly.Load(assemblyName);
        return true;
      }
      catch (BadImageFormatException) {
        ErrorLog.Write(MessageLocation.Of(MethodBase.GetCurrentMethod()), SeverityType.Error,
          ResourceStrings.f2ZLu9HUqh(1828), new object[0]);
        return false;
      }
      catch (FileLoadException) {
        ErrorLog.Write(MessageLocation.Of(MethodBase.GetCurrentMethod()), SeverityType.Error,
          ResourceStrings.f2ZLu9HUqh(1878), new object[0]);
        return false;
      }
      catch (FileNotFoundException) {
        ErrorLog.Write(MessageLocation.Of(MethodBase.GetCurrentMethod()), SeverityType.Error,
          ResourceStrings.f2ZLu9HUqh(1914), new object[0]);
        return false;
      }
      catch (Exception) {
        return false;
      }
    }

    public LicenseValidator(Project project)
    {
      // The project and assemblyLocation must be set before Validate, which reads both.
      this.project = project;
      assemblyLocation = Platform.Current.GetAssemblyLocation(typeof (PlugIn).Assembly);
      // Check the license
      IsValid = Validate();
      // Current is published only after validation has finished.
      Current = this;
    }
  }
}
