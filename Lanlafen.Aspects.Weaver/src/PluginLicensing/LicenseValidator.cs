/*
 * Decides whether the weaver plugin may run for the current project and keeps the result on one
 * static instance that callers fetch with GetInstance. The constructor records the project and the
 * weaver's own file location, runs CheckLicense, then publishes itself. CheckLicense accepts at
 * once if the module being woven is strongly named with the expected public key token or if
 * HasPartnerToken succeeds; otherwise it loads the stored license, checks it and its activation,
 * and requires the referenced partner assemblies to be signed with that token and built no later
 * than the license was created. Failures go through ShowContactMessage, which logs an error and
 * may launch a helper program. Most static members at the end wrap a single cast and library call.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Globalization;
using System.Runtime.CompilerServices;
using PostSharp.Sdk.CodeModel;
using PostSharp.Sdk.Extensibility;
using Lanlafen.Licensing;
using MessageLocation = PostSharp.MessageLocation;
using SeverityType = PostSharp.Extensibility.SeverityType;
using ErrorLog = Lanlafen.Aspects.ErrorLog;

namespace PluginLicensing
{
  [System.ComponentModel.LicenseProvider(typeof (AspectsLicenseProviderForWeaver))]
  internal sealed partial class LicenseValidator
  {
    /// <summary>
    /// Cast to a sequence of strings by IsPartnerAssembly; holds the simple assembly names treated
    /// as partner assemblies.
    /// </summary>
    static readonly object partnerAssemblyNames;
    /// <summary>
    /// Cast to a byte array and used as the expected token both for the woven assembly and for
    /// every partner reference.
    /// </summary>
    static readonly object publicKeyToken;
    /// <summary>
    /// Counts ValidateWithRetries calls made under a community license; it is not reset in this
    /// class.
    /// </summary>
    int usageCount;
    /// <summary>
    /// Path of the assembly that contains PlugIn, set in the constructor; license storage and the
    /// contact utility are both located from it.
    /// </summary>
    readonly object assemblyLocation;
    readonly object project;
    /// <summary>
    /// Set only when CheckLicense passes every check with a stored license; stays false when a
    /// token check succeeds first.
    /// </summary>
    bool isCommunityLicense;
    /// <summary>
    /// Null until the first constructor finishes; a later constructor replaces it.
    /// </summary>
    static LicenseValidator instance;
    bool isValid;

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static LicenseValidator GetInstance()
    {
      // Returns null if no validator has been constructed yet, so callers must construct one
      // first.
      return instance;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private static void SetInstance(object validator)
    {
      instance = (LicenseValidator) validator;
    }

    public bool IsValid
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return isValid; }
      [MethodImpl(MethodImplOptions.NoInlining)]
      private set { isValid = value; }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void ValidateWithRetries()
    {
      // Only community licenses are metered; every other outcome returns without counting.
      if (!isCommunityLicense)
        return;
      usageCount++;
      // The 61st call and every call after it log the elapsed-evaluation error; calls 1 to 60 log
      // nothing.
      if (usageCount > 60)
        LogError(MessageLocation.Unknown, SeverityType.Error, Strings.ExEvaluationPeriodHasElapsed, new object[0]);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private bool CheckLicense()
    {
      // Order matters: each early return skips loading the stored license, so neither activation
      // nor partner assemblies are checked and isCommunityLicense keeps its default of false.
      if (AvalonTokenIsValid())
        return true;
      if (HasPartnerToken())
        return true;
      var storage = new LicenseStorage((string) assemblyLocation);
      var license = (License) GetLicenseData(storage);
      // CheckType may activate the stored license before returning, so it has to run before the
      // partner-assembly check.
      if (!CheckType(storage, license))
        return false;
      if (!CheckAssemblies(license))
        return false;
      isCommunityLicense = license.Type == LicenseType.Community;
      return true;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private bool CheckAssemblies(License license)
    {
      object assemblyRefs = GetAssemblyRefs(GetModule(project));
      List<AssemblyRefDeclaration> referencedPartnerAssemblies =
        ((IEnumerable<AssemblyRefDeclaration>) assemblyRefs).Where(IsPartnerAssembly).ToList();
      // Both conditions are needed: with zero partner references All would be true on an empty
      // list, so the count test makes a project that uses no partner assembly fail.
      bool partnerAssembliesAreValid = GetCount(referencedPartnerAssemblies) > 0
        && referencedPartnerAssemblies.All(ValidateAssembly);
      if (!partnerAssembliesAreValid) {
        ShowContactMessage(Strings.MsgTryToUpgradeToNewerVersionOfWeaver, Strings.WeaverDownloadLink);
        return false;
      }
      // The newest build date among all partner references is the one compared, so a single recent
      // partner assembly is enough to fail.
      DateTime aspectAssemblyBuildDate = referencedPartnerAssemblies
        .Select<AssemblyRefDeclaration, DateTime>(GetAssemblyBuildDate)
        .Max();
      // A license created strictly before that build date fails; if the two dates are equal the
      // check passes.
      if (IsBefore(license.Created, aspectAssemblyBuildDate)) {
        ShowContactMessage(Strings.MsgUpgradePartnerAssembly, license.Created.ToLongDateString(), Strings.PartnerDownloadLink);
        return false;
      }
      return true;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private bool AvalonTokenIsValid()
    {
      // Strong-name check first, so a token is only read from a signed assembly; the module's
      // assembly is looked up again for each call.
      return CheckStrongName(GetAssembly(GetModule(project)))
        && Compare((byte[]) ReadPublicKeyToken(GetAssembly(GetModule(project))), (byte[]) publicKeyToken);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private bool ReferencesPartnerAssembly(string partnerAssembly, byte[] partnerToken)
    {
      // The matcher carries the name and token into the Any predicate; Owner lets it reuse
      // Compare.
      var matcher = new PartnerMatcher();
      matcher.partnerAssembly = partnerAssembly;
      matcher.partnerToken = partnerToken;
      matcher.Owner = this;
      return ((IEnumerable<AssemblyRefDeclaration>) GetAssemblyRefs(GetModule(project))).Any(matcher.Matches);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private DateTime GetAssemblyBuildDate(System.Reflection.Assembly assembly)
    {
      // Fallback date, returned when the attribute is missing, too short or not parseable.
      DateTime builtDate = new DateTime(2010, 1, 1, 0, 0, 0, DateTimeKind.Utc);
      System.Reflection.AssemblyInformationalVersionAttribute attribute =
        ((IEnumerable) GetCustomAttributes2(assembly, GetTypeFromHandle(typeof (System.Reflection.AssemblyInformationalVersionAttribute).TypeHandle), false))
          .Cast<System.Reflection.AssemblyInformationalVersionAttribute>()
          .SingleOrDefault();
      if (attribute == null)
        return builtDate;
      string versionString = (string) GetInformationalVersion(attribute);
      // The template only sets a minimum length: 10 date characters plus 23 suffix characters, so
      // any version string shorter than 33 characters falls back.
      if (GetLength(versionString) < GetLength("yyyy.MM.dd-custom.release.version"))
        return builtDate;
      // Takes the last 10 characters, which must be exactly yyyy.MM.dd; any other final text fails
      // TryParseExact and the fallback is used.
      string dateString = (string) SubstringFrom(versionString, GetLength(versionString) - GetLength("yyyy.MM.dd"));
      DateTime parsedDate;
      // AssumeUniversal with AdjustToUniversal yields a UTC value, the same kind as the fallback.
      bool success = DateTime.TryParseExact(dateString, "yyyy.MM.dd", (IFormatProvider) GetInvariantCulture(),
        DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal, out parsedDate);
      if (success)
        return parsedDate;
      return builtDate;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private bool Compare(byte[] A, byte[] B)
    {
      // A null A, or arrays of different lengths, give false without comparing bytes; equal
      // lengths are then compared byte by byte.
      if (A != null && A.Length == B.Length) {
        return ((IEnumerable<byte>) A).SequenceEqual<byte>((IEnumerable<byte>) B);
      }
      else {
        return false;
      }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private bool CheckType(LicenseStorage storage, License license)
    {
      // Activation is re-checked only for a license that is already valid and whose storage
      // reports current; IsValid is read again afterwards because VerifyActivation can change the
      // license.
      if (IsLicenseValid(license) && IsCurrent(storage))
        VerifyActivation(storage, license);
      if (IsLicenseValid(license))
        return true;
      // One rejection path for any license still invalid at this point, including one that was
      // never loaded as valid.
      ShowContactMessage(Strings.ExLicenseIsNotValidBecauseOfUnsupportedEnvironment, Strings.TypeOfTheSecondArgumentInTheAspectCustomAttribute);
      return false;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void VerifyActivation(LicenseStorage storage, License license)
    {
      // Trial licenses are sent without a key; other types read the key from storage.
      string licenseKey = license.Type == LicenseType.Trial ? null : (string) GetLicenseKey(storage);
      var request = new LicenseRequest(licenseKey, license.Created, (string) storage.UserName, (string) storage.CompanyName);
      var response = (LicenseResponse) GetLicenseState(request);
      // Nullable result: only an explicit false, not null, together with CanRun leads to
      // activation.
      bool? responseIsValid = response.IsValid;
      if (responseIsValid == false && CanRun(license)) {
        Activate(storage);
        // Cleared on the in-memory license after the storage has been activated.
        license.RequiresActivation = false;
      }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void ShowContactMessage(string message, params object[] args)
    {
      string utility = (string) CombinePath(GetDirectory(assemblyLocation), "ContactUtility.exe");
      // The helper starts only in an interactive session on Windows NT and only if the file sits
      // next to the weaver assembly; the process is not awaited.
      if (IsUserInteractive() && GetPlatform(GetOSVersion()) == PlatformID.Win32NT && FileExists(utility)) {
        var startInfo = new ProcessStartInfo(utility);
        SetUseShellExecute(startInfo, false);
        StartProcess(startInfo);
      }
      // Logged in every case, whether or not the helper was started.
      LogError(MessageLocation.Unknown, SeverityType.Error, message, args);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public LicenseValidator(Project project)
    {
      // Runs before any state is set; if LicenseManager.Validate throws, no validator is
      // published.
      ValidateLicenseType(GetTypeOf(typeof (LicenseValidator).TypeHandle));
      InitializeLicensing();
      AttachInstance(this);
      // project and assemblyLocation must be assigned before CheckLicense, which reads both.
      this.project = project;
      assemblyLocation = GetAssemblyLocation2(GetHostPlatform(), GetTypeFromHandle(typeof (Lanlafen.Aspects.Weaver.PlugIn).TypeHandle).Assembly);
      IsValid = CheckLicense();
      // Published only after IsValid is computed, so GetInstance never returns a half-initialized
      // validator.
      StoreInstanceFrom(this);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private static bool IsPartnerAssembly(object assemblyRef)
    {
      // Matches by simple name only; the token is checked separately in ValidateAssembly.
      return ((IEnumerable<string>) partnerAssemblyNames).Contains<string>((string) GetMetadataName(assemblyRef));
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private bool ValidateAssembly(AssemblyRefDeclaration assemblyRefDeclaration)
    {
      return Compare((byte[]) GetRefPublicKeyToken(assemblyRefDeclaration), (byte[]) publicKeyToken);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private DateTime GetAssemblyBuildDate(AssemblyRefDeclaration assemblyRefDeclaration)
    {
      // Resolves the reference to a loaded runtime assembly so its informational version can be
      // read.
      return GetAssemblyBuildDate((System.Reflection.Assembly) GetSystemAssembly2(assemblyRefDeclaration));
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void LogError(object A, SeverityType B, object C, object D)
    {
      // D must be an object array or null; the cast fails for anything else.
      ErrorLog.Write((MessageLocation) A, B, (string) C, (object[]) D);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetLicenseData(object A)
    {
      return ((LicenseStorage) A).LoadLicense();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetModule(object A)
    {
      return ((Project) A).Module;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetAssemblyRefs(object A)
    {
      return ((ModuleDeclaration) A).AssemblyRefs;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static int GetCount(object A)
    {
      // Accepts only List<AssemblyRefDeclaration>; CheckAssemblies passes the result of ToList.
      return ((List<AssemblyRefDeclaration>) A).Count;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static bool IsBefore(DateTime A, DateTime B)
    {
      // Strictly earlier; equal dates return false.
      return A < B;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetAssembly(object A)
    {
      return ((ModuleDeclaration) A).Assembly;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static bool CheckStrongName(object A)
    {
      return ((AssemblyEnvelope) A).IsStronglyNamed;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object ReadPublicKeyToken(object A)
    {
      return ((AssemblyEnvelope) A).GetPublicKeyToken();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void InitializeArray(object A, RuntimeFieldHandle B)
    {
      RuntimeHelpers.InitializeArray((Array) A, B);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static Type GetTypeFromHandle(RuntimeTypeHandle A)
    {
      return Type.GetTypeFromHandle(A);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetCustomAttributes2(object A, Type B, bool C)
    {
      return ((System.Reflection.Assembly) A).GetCustomAttributes(B, C);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetInformationalVersion(object A)
    {
      return ((System.Reflection.AssemblyInformationalVersionAttribute) A).InformationalVersion;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static int GetLength(object A)
    {
      return ((string) A).Length;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object SubstringFrom(object A, int B)
    {
      return ((string) A).Substring(B);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetInvariantCulture()
    {
      return CultureInfo.InvariantCulture;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static bool IsLicenseValid(object A)
    {
      return ((License) A).IsValid;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static bool IsCurrent(object A)
    {
      return ((LicenseStorage) A).IsCurrent();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetLicenseKey(object A)
    {
      return ((LicenseStorage) A).GetLicenseKey();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetLicenseState(object A)
    {
      return LicenseVerifier.Verify(A);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static bool CanRun(object A)
    {
      return ((License) A).CanRun();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void Activate(object A)
    {
      ((LicenseStorage) A).Activate();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetDirectory(object A)
    {
      return Path.GetDirectoryName((string) A);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object CombinePath(object A, object B)
    {
      return Path.Combine((string) A, (string) B);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static bool IsUserInteractive()
    {
      return Environment.UserInteractive;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetOSVersion()
    {
      return Environment.OSVersion;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static PlatformID GetPlatform(object A)
    {
      return ((OperatingSystem) A).Platform;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static bool FileExists(object A)
    {
      return File.Exists((string) A);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void SetUseShellExecute(object A, bool B)
    {
      ((ProcessStartInfo) A).UseShellExecute = B;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object StartProcess(object A)
    {
      return Process.Start((ProcessStartInfo) A);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static Type GetTypeOf(RuntimeTypeHandle A)
    {
      return Type.GetTypeFromHandle(A);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void ValidateLicenseType(Type A)
    {
      // Throws when the type's license provider refuses it, which stops the constructor.
      System.ComponentModel.LicenseManager.Validate(A);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void InitializeLicensing()
    {
      LicenseRuntime.Initialize();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetHostPlatform()
    {
      return PostSharp.Hosting.Platform.Current;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetAssemblyLocation2(object A, object B)
    {
      // Asks the PostSharp host for the assembly's file location rather than reading it from
      // reflection.
      return ((PostSharp.Hosting.Platform) A).GetAssemblyLocation((System.Reflection.Assembly) B);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void StoreInstanceFrom(object A)
    {
      SetInstance(A);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetMetadataName(object A)
    {
      return ((NamedMetadataDeclaration) A).Name;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetRefPublicKeyToken(object A)
    {
      return ((AssemblyRefDeclaration) A).GetPublicKeyToken();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetSystemAssembly2(object A)
    {
      return ((AssemblyRefDeclaration) A).GetSystemAssembly();
    }

    [System.ComponentModel.LicenseProvider(typeof (AspectsLicenseProviderForWeaver))]
    private sealed class PartnerMatcher
    {
      /// <summary>
      /// Assigned by ReferencesPartnerAssembly before Matches is used; Matches calls Compare
      /// through it.
      /// </summary>
      public LicenseValidator Owner;

      public string partnerAssembly;

      public byte[] partnerToken;

      [MethodImpl(MethodImplOptions.NoInlining)]
      public PartnerMatcher()
      {
        // Same LicenseManager check as the outer class, made for this nested type when each
        // matcher is created.
        ValidateType(GetFilterType(typeof (PartnerMatcher).TypeHandle));
        ReleaseLicensing();
        TrackMatcher(this);
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      public bool Matches(AssemblyRefDeclaration assemblyRef)
      {
        // The name must match exactly, case-sensitive, before the token is compared; a reference
        // whose token comes back null fails in Compare.
        return NamesEqual(GetName(assemblyRef), partnerAssembly) && Owner.Compare((byte[]) GetPublicKey(assemblyRef), partnerToken);
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static Type GetFilterType(RuntimeTypeHandle A)
      {
        return Type.GetTypeFromHandle(A);
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static void ValidateType(Type A)
      {
        System.ComponentModel.LicenseManager.Validate(A);
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static void ReleaseLicensing()
      {
        LicenseRuntime.Initialize();
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static object GetName(object A)
      {
        return ((NamedMetadataDeclaration) A).Name;
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static bool NamesEqual(object A, object B)
      {
        // String equality on the casts, so two null names compare equal.
        return (string) A == (string) B;
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static object GetPublicKey(object A)
      {
        return ((AssemblyRefDeclaration) A).GetPublicKeyToken();
      }
    }
  }
}
