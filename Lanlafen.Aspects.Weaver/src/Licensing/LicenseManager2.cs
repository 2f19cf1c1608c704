/*
 * Holds the process-wide licensing state in static fields and exposes it through get and set
 * methods. Parsing and checking are passed on to Licensing2.LicenseProviderTarget. A license comes
 * in either as raw bytes through LoadLicense or as a file that LoadLicenseFile reads whole, and
 * both routes end in the same LoadLicense call. Four handler chains (key providers, confirmation,
 * license loaded and code validation) live in object fields and are grown or shrunk under a lock
 * on the type. The static constructor sets the defaults, and Reset restores most of them.
 */
#pragma warning disable 169,649

using System;
using System.IO;
using System.Collections;
using System.Management;
using System.Security.Cryptography;
using System.Windows.Forms;
using System.Runtime.Remoting;
using System.Runtime.CompilerServices;

namespace Licensing
{
  /// <exclude/>
  partial class LicenseManager2
  {
    /// <summary>
    /// Runs once, before the type is first used. FlowGuard.uZI3wOozRZqtF is called before any field
    /// is assigned. It then turns every lock flag off, sets the use and instance limits to 1, sets
    /// both current counters and the evaluation time to 0, and starts with empty license bytes and
    /// an empty key/value list.
    /// </summary>
    [MethodImplAttribute(MethodImplOptions.NoInlining)]
    static LicenseManager2()
    {
      {
        LicenseSupport.FlowGuard.uZI3wOozRZqtF();
        LicenseManager2.licensed = false;
        LicenseManager2.evaluationLockEnabled = false;
        LicenseManager2.expirationDateLockEnabled = false;
        LicenseManager2.hardwareLockEnabled = false;
        LicenseManager2.numberOfUsesLockEnabled = false;
        LicenseManager2.numberOfInstancesLockEnabled = false;
        LicenseManager2.evaluationTime = 0;
        // Both hardware ids start as resource strings looked up by number, so neither holds a
        // computed id until a setter replaces it.
        LicenseManager2.hardwareId = Resources.ResourceStrings.ti3spmQgf4(40006);
        LicenseManager2.licenseHardwareId = Resources.ResourceStrings.ti3spmQgf4(40058);
        LicenseManager2.numberOfUses = 1;
        LicenseManager2.numberOfUsesCurrent = 0;
        LicenseManager2.numberOfInstances = 1;
        LicenseManager2.evaluationTimeCurrent = 0;
        LicenseManager2.evaluationType = License.EvaluationType.Trial_Days;
        LicenseManager2.licenseData = new byte[0];
        // Taken from the local clock when the type is first initialised, so the default expiration
        // date differs from run to run until SetExpirationDate replaces it.
        LicenseManager2.expirationDate = System.DateTime.Now;
        LicenseManager2.keyValueList = new System.Collections.SortedList();
      }
    }

    /// <summary>
    /// Supplies a license key string. Instances are chained in keyProviders through AddKeyProvider.
    /// </summary>
    public delegate string KeyProvider();

    /// <summary>
    /// Takes a code string and returns a verdict. Instances are chained in codeValidators.
    /// </summary>
    public delegate bool CodeValidator(string code);

    /// <summary>
    /// Takes a hardware id and a confirmation code and returns a verdict. Instances are chained in
    /// confirmationHandlers.
    /// </summary>
    public delegate bool ConfirmationHandler
      (string harwareID, string confirmationCode);

    /// <summary>
    /// Receives raw license bytes. Instances are chained in licenseLoadedHandlers.
    /// </summary>
    public delegate void LicenseLoadedHandler(byte[] license);

    #region Private fields

    /// <summary>
    /// Within this class the lock flags are read only by their getters, and written only by their
    /// setters, the static constructor and Reset.
    /// </summary>
    private static bool licensed;
    private static bool evaluationLockEnabled;
    private static bool expirationDateLockEnabled;
    private static bool numberOfUsesLockEnabled;
    private static bool numberOfInstancesLockEnabled;
    private static bool hardwareLockEnabled;
    /// <summary>
    /// The limits and current counters are stored without range checks, so zero or negative values
    /// set from outside are kept as given.
    /// </summary>
    private static int evaluationTime;
    private static int evaluationTimeCurrent;
    /// <summary>
    /// Typed as object although the getters cast to string, so storing a non-string value makes the
    /// matching getter throw InvalidCastException.
    /// </summary>
    private static object hardwareId;
    private static object licenseHardwareId;
    private static int numberOfUses;
    private static int numberOfUsesCurrent;
    private static int numberOfInstances;
    private static License.EvaluationType evaluationType;
    private static DateTime expirationDate;
    /// <summary>
    /// Holds a SortedList, so its keys stay ordered and must be comparable with each other; a null
    /// key is rejected.
    /// </summary>
    private static object keyValueList;

    #endregion

    #region Constructors

    /// <summary>
    /// Private, so no code outside the type can create an instance. It calls
    /// FlowGuard.uZI3wOozRZqtF and then Ay5rTnxx0bMt4XvKok5 with the new instance.
    /// </summary>
    [MethodImplAttribute(MethodImplOptions.NoInlining)]
    private LicenseManager2()
    {
      LicenseSupport.FlowGuard.uZI3wOozRZqtF();
      Ay5rTnxx0bMt4XvKok5(this);
    }

    #endregion

    #region Private fields

    /// <summary>
    /// GetLicenseData casts this to byte[]. Each of the four handler fields below holds a delegate
    /// chain that is null when empty and accepts only its own delegate type.
    /// </summary>
    private static object licenseData;
    private static object keyProviders;
    private static object confirmationHandlers;
    private static object licenseLoadedHandlers;
    private static object codeValidators;

    #endregion

    #region Methods

    /// <summary>
    /// Restores the defaults the static constructor sets, with two differences. licenseHardwareId
    /// is read from a different resource entry. hardwareId, expirationDate and the four handler
    /// chains are left unchanged.
    /// </summary>
    [MethodImplAttribute(MethodImplOptions.NoInlining)]
    internal static void Reset()
    {
      licensed = false;
      expirationDateLockEnabled = false;
      hardwareLockEnabled = false;
      // A new list is created instead of clearing the old one, so a list fetched earlier through
      // GetKeyValueList keeps its entries.
      keyValueList = new System.Collections.SortedList();
      licenseData = new byte[0];
      evaluationLockEnabled = false;
      numberOfInstances = 1;
      numberOfInstancesLockEnabled = false;
      evaluationTime = 0;
      evaluationTimeCurrent = 0;
      licenseHardwareId = Resources.ResourceStrings.ti3spmQgf4(39954);
      numberOfUses = 1;
      evaluationType = License.EvaluationType.Trial_Days;
      numberOfUsesCurrent = 0;
      numberOfUsesLockEnabled = false;
    }

    /// <summary>
    /// Synchronized on a static method locks the type, so every Add and Remove call for all four
    /// chains is serialised. The handler must be a KeyProvider. With a non-empty chain, another
    /// delegate type makes Delegate.Combine throw ArgumentException. With an empty chain, it makes
    /// the cast throw InvalidCastException. Null leaves the chain unchanged.
    /// </summary>
    [MethodImplAttribute(MethodImplOptions.NoInlining |
                         MethodImplOptions.Synchronized)]
    [SpecialName]
    public static void AddKeyProvider(object handler)
    {
      keyProviders = (LicenseManager2.KeyProvider)
                   CombineDelegates
                     (keyProviders, handler);
    }

    /// <summary>
    /// Delegate.Remove drops the last matching entry. A handler not in the chain leaves it
    /// unchanged, and removing the only handler sets the field back to null.
    /// </summary>
    [MethodImplAttribute(MethodImplOptions.NoInlining |
                         MethodImplOptions.Synchronized)]
    [SpecialName]
    public static void RemoveKeyProvider(object handler)
    {
      keyProviders = (LicenseManager2.KeyProvider)
                   RemoveDelegate
                     (keyProviders, handler);
    }

    ///<returns>Returns string.</returns>
    [MethodImplAttribute(MethodImplOptions.NoInlining)]
    public static string ComputeHardwareId()
    {
      // Asks the provider for an id on every call. It neither reads nor updates the stored
      // hardwareId, which only GetHardwareId returns.
      return (string)Licensing2.LicenseProviderTarget
                                        .ddrSEcp8UX();
    }

    [MethodImplAttribute(MethodImplOptions.NoInlining |
                         MethodImplOptions.Synchronized)]
    [SpecialName]
    public static void AddConfirmationHandler(object handler)
    {
      // Uses the same lock and the same type rules as AddKeyProvider, applied to
      // ConfirmationHandler.
      confirmationHandlers =
        (LicenseManager2.ConfirmationHandler)
        CombineDelegates(confirmationHandlers, handler);
    }

    [MethodImplAttribute(MethodImplOptions.NoInlining |
                         MethodImplOptions.Synchronized)]
    [SpecialName]
    public static void RemoveConfirmationHandler(object handler)
    {
      confirmationHandlers =
        (LicenseManager2.ConfirmationHandler)
        RemoveDelegate(confirmationHandlers, handler);
    }

    ///<returns>Returns bool.</returns>
    [MethodImplAttribute(MethodImplOptions.NoInlining)]
    public static bool IsConfirmationCodeValid(object hardwareIdValue, object confirmationCode)
    {
      // Passes both values unchanged to the provider's static check and returns its result.
      return Licensing2.LicenseProviderTarget.BMWSaWJxPJ(hardwareIdValue, confirmationCode);
    }

    [MethodImplAttribute(MethodImplOptions.NoInlining |
                         MethodImplOptions.Synchronized)]
    [SpecialName]
    public static void AddLicenseLoadedHandler(object handler)
    {
      // Uses the same lock and the same type rules as AddKeyProvider, applied to
      // LicenseLoadedHandler.
      licenseLoadedHandlers =
        (LicenseManager2.LicenseLoadedHandler)
        CombineDelegates(licenseLoadedHandlers, handler);
    }

    [MethodImplAttribute(MethodImplOptions.NoInlining |
                         MethodImplOptions.Synchronized)]
    [SpecialName]
    public static void RemoveLicenseLoadedHandler(object handler)
    {
      licenseLoadedHandlers =
        (LicenseManager2.LicenseLoadedHandler)
        RemoveDelegate(licenseLoadedHandlers, handler);
    }

    [MethodImplAttribute(MethodImplOptions.NoInlining)]
    public static void LoadLicense(object data)
    {
      // The data is cast to byte[] before the call, so any other type throws InvalidCastException.
      // A new provider instance is made on every call.
      new Licensing2.LicenseProviderTarget().FgXSPq2SDl((byte[])data);
    }

    [MethodImplAttribute(MethodImplOptions.NoInlining |
                         MethodImplOptions.Synchronized)]
    [SpecialName]
    public static void AddCodeValidator(object handler)
    {
      // Uses the same lock and the same type rules as AddKeyProvider, applied to CodeValidator.
      codeValidators =
        (LicenseManager2.CodeValidator)
        CombineDelegates(codeValidators, handler);
    }

    [MethodImplAttribute(MethodImplOptions.NoInlining |
                         MethodImplOptions.Synchronized)]
    [SpecialName]
    public static void RemoveCodeValidator(object handler)
    {
      codeValidators =
        (LicenseManager2.CodeValidator)
        RemoveDelegate(codeValidators, handler);
    }

    ///<returns>Returns bool.</returns>
    [MethodImplAttribute(MethodImplOptions.NoInlining)]
    public static bool IsCodeValid(object code)
    {
      // Passes the code unchanged to the provider's static check.
      return Licensing2.LicenseProviderTarget.z8WS7Yw8mC(code);
    }

    ///<returns>Returns string.</returns>
    [MethodImplAttribute(MethodImplOptions.NoInlining)]
    [SpecialName]
    public static string GetHardwareId()
    {
      // Returns the resource default until SetHardwareId replaces it. Reset does not touch this
      // value.
      return (string)hardwareId;
    }

    [MethodImplAttribute(MethodImplOptions.NoInlining)]
    [SpecialName]
    public static void SetHardwareId(object value)
    {
      hardwareId = (object)value;
    }

    [MethodImplAttribute(MethodImplOptions.NoInlining)]
    public static void LoadLicenseFile(object path)
    {
      {
        // FileMode.Open throws FileNotFoundException for a missing file before anything is read.
        FileStream stream =
          new FileStream((string)path, FileMode.Open, FileAccess.Read);
        // The buffer is sized from the stream length, so a 512-byte file gives a 512-byte array
        // that is filled in one ReadStream call.
        byte[] data = new byte[
          GetStreamLength(stream)];
        LicenseManager2.ReadStream(stream,
                                   data, 0,
                                   data.Length);
        // The stream is closed before ApplyLicenseData runs, so the file is no longer held open
        // while the license is applied.
        LicenseManager2.CloseStream(stream);
        // Ends in LoadLicense, the same path that bytes passed in directly take.
        LicenseManager2.ApplyLicenseData(data);
      }
    }

    ///<returns>Returns bool.</returns>
    [MethodImplAttribute(MethodImplOptions.NoInlining)]
    [SpecialName]
    public static bool GetLicensed()
    {
      // False after the static constructor and after Reset. Within this class it changes only
      // through SetLicensed.
      return licensed;
    }

    [MethodImplAttribute(MethodImplOptions.NoInlining)]
    [SpecialName]
    public static void SetLicensed(bool value)
    {
      licensed = value;
    }

    ///<returns>Returns string.</returns>
    [MethodImplAttribute(MethodImplOptions.NoInlining)]
    [SpecialName]
    public static string GetLicenseHardwareId()
    {
      return (string)licenseHardwareId;
    }

    [MethodImplAttribute(MethodImplOptions.NoInlining)]
    [SpecialName]
    public static void SetLicenseHardwareId(object value)
    {
      licenseHardwareId = (object)value;
    }

    ///<returns>Returns bool.</returns>
    [MethodImplAttribute(MethodImplOptions.NoInlining)]
    [SpecialName]
    public static bool GetEvaluationLockEnabled()
    {
      return evaluationLockEnabled;
    }

    [MethodImplAttribute(MethodImplOptions.NoInlining)]
    [SpecialName]
    public static void SetEvaluationLockEnabled(bool value)
    {
      evaluationLockEnabled = value;
    }

    ///<returns>Returns bool.</returns>
    [MethodImplAttribute(MethodImplOptions.NoInlining)]
    [SpecialName]
    public static bool GetExpirationDateLockEnabled()
    {
      return expirationDateLockEnabled;
    }

    [MethodImplAttribute(MethodImplOptions.NoInlining)]
    [SpecialName]
    public static void SetExpirationDateLockEnabled(bool value)
    {
      expirationDateLockEnabled = value;
    }

    ///<returns>Returns bool.</returns>
    [MethodImplAttribute(MethodImplOptions.NoInlining)]
    [SpecialName]
    public static bool GetNumberOfUsesLockEnabled()
    {
      return numberOfUsesLockEnabled;
    }

    [MethodImplAttribute(MethodImplOptions.NoInlining)]
    [SpecialName]
    public static void SetNumberOfUsesLockEnabled(bool value)
    {
      numberOfUsesLockEnabled = value;
    }

    ///<returns>Returns bool.</returns>
    [MethodImplAttribute(MethodImplOptions.NoInlining)]
    [SpecialName]
    public static bool GetNumberOfInstancesLockEnabled()
    {
      return numberOfInstancesLockEnabled;
    }

    [MethodImplAttribute(MethodImplOptions.NoInlining)]
    [SpecialName]
    public static void SetNumberOfInstancesLockEnabled(bool value)
    {
      numberOfInstancesLockEnabled = value;
    }

    ///<returns>Returns bool.</returns>
    [MethodImplAttribute(MethodImplOptions.NoInlining)]
    [SpecialName]
    public static bool GetHardwareLockEnabled()
    {
      return hardwareLockEnabled;
    }

    [MethodImplAttribute(MethodImplOptions.NoInlining)]
    [SpecialName]
    public static void SetHardwareLockEnabled(bool value)
    {
      hardwareLockEnabled = value;
    }

    ///<returns>Returns int.</returns>
    [MethodImplAttribute(MethodImplOptions.NoInlining)]
    [SpecialName]
    public static int GetEvaluationTime()
    {
      return evaluationTime;
    }

    [MethodImplAttribute(MethodImplOptions.NoInlining)]
    [SpecialName]
    public static void SetEvaluationTime(int value)
    {
      evaluationTime = value;
    }

    ///<returns>Returns int.</returns>
    [MethodImplAttribute(MethodImplOptions.NoInlining)]
    [SpecialName]
    public static int GetEvaluationTimeCurrent()
    {
      return evaluationTimeCurrent;
    }

    [MethodImplAttribute(MethodImplOptions.NoInlining)]
    [SpecialName]
    public static void SetEvaluationTimeCurrent(int value)
    {
      evaluationTimeCurrent = value;
    }

    ///<returns>Returns int.</returns>
    [MethodImplAttribute(MethodImplOptions.NoInlining)]
    [SpecialName]
    public static int GetNumberOfInstances()
    {
      return numberOfInstances;
    }

    [MethodImplAttribute(MethodImplOptions.NoInlining)]
    [SpecialName]
    public static void SetNumberOfInstances(int value)
    {
      numberOfInstances = value;
    }

    ///<returns>Returns int.</returns>
    [MethodImplAttribute(MethodImplOptions.NoInlining)]
    [SpecialName]
    public static int GetNumberOfUses()
    {
      return numberOfUses;
    }

    [MethodImplAttribute(MethodImplOptions.NoInlining)]
    [SpecialName]
    public static void SetNumberOfUses(int value)
    {
      numberOfUses = value;
    }

    ///<returns>Returns int.</returns>
    [MethodImplAttribute(MethodImplOptions.NoInlining)]
    [SpecialName]
    public static int GetNumberOfUsesCurrent()
    {
      return numberOfUsesCurrent;
    }

    [MethodImplAttribute(MethodImplOptions.NoInlining)]
    [SpecialName]
    public static void SetNumberOfUsesCurrent(int value)
    {
      numberOfUsesCurrent = value;
    }

    ///<returns>Returns License.EvaluationType.</returns>
    [MethodImplAttribute(MethodImplOptions.NoInlining)]
    [SpecialName]
    public static License.EvaluationType GetEvaluationType()
    {
      return evaluationType;
    }

    [MethodImplAttribute(MethodImplOptions.NoInlining)]
    [SpecialName]
    public static void SetEvaluationType(License.EvaluationType value)
    {
      evaluationType = value;
    }

    ///<returns>Returns byte[].</returns>
    [MethodImplAttribute(MethodImplOptions.NoInlining)]
    [SpecialName]
    public static byte[] GetLicenseData()
    {
      // Returns the stored array itself, not a copy, so a caller that changes it alters what later
      // readers see.
      return (byte[])licenseData;
    }

    [MethodImplAttribute(MethodImplOptions.NoInlining)]
    [SpecialName]
    public static void SetLicenseData(object value)
    {
      // Accepts any object, but GetLicenseData will throw InvalidCastException unless the value is
      // a byte[] or null.
      licenseData = (object)value;
    }

    ///<returns>Returns DateTime.</returns>
    [MethodImplAttribute(MethodImplOptions.NoInlining)]
    [SpecialName]
    public static DateTime GetExpirationDate()
    {
      return expirationDate;
    }

    [MethodImplAttribute(MethodImplOptions.NoInlining)]
    [SpecialName]
    public static void SetExpirationDate(DateTime value)
    {
      expirationDate = value;
    }

    ///<returns>Returns System.Collections.SortedList.</returns>
    [MethodImplAttribute(MethodImplOptions.NoInlining)]
    [SpecialName]
    public static System.Collections.SortedList GetKeyValueList()
    {
      // Returns the stored list itself, so entries added by a caller are visible to every later
      // caller.
      return (System.Collections.SortedList)keyValueList;
    }

    [MethodImplAttribute(MethodImplOptions.NoInlining)]
    [SpecialName]
    public static void SetKeyValueList(object value)
    {
      keyValueList = (object)value;
    }

    ///<returns>Returns string.</returns>
    [MethodImplAttribute(MethodImplOptions.NoInlining)]
    public static string FormatLicenseInfo(bool first, bool second, bool third, bool fourth)
    {
      // The arguments are reordered: FormatLicenseInfo(a, b, c, d) calls JVcLOX8uxR(b, d, a, c).
      // Callers must follow this method's order, not the target's.
      return (string)kHxYycgx99G1raiXeSC.LicenseFormatter.JVcLOX8uxR(second,
                                                                     fourth, first,
                                                                     third);
    }

    [MethodImplAttribute(MethodImplOptions.NoInlining)]
    internal static object CombineDelegates(object source, object value)
    {
      // When one argument is null, Delegate.Combine returns the other, so the first handler added
      // to an empty chain becomes the chain itself.
      return Delegate.Combine((Delegate)source, (Delegate)value);
    }

    [MethodImplAttribute(MethodImplOptions.NoInlining)]
    internal static object RemoveDelegate(object source, object value)
    {
      // With a null source Delegate.Remove returns null, so removing from an empty chain keeps it
      // empty.
      return Delegate.Remove((Delegate)source, (Delegate)value);
    }

    [MethodImplAttribute(MethodImplOptions.NoInlining)]
    internal static long GetStreamLength(object stream)
    {
      // Length needs a stream that can seek. A FileStream on a disk file can.
      return ((Stream)stream).Length;
    }

    [MethodImplAttribute(MethodImplOptions.NoInlining)]
    internal static int ReadStream(object stream, object buffer, int offset, int count)
    {
      // Returns the byte count Read actually delivered, which can be less than count.
      return ((Stream)stream).Read((byte[])buffer, offset, count);
    }

    [MethodImplAttribute(MethodImplOptions.NoInlining)]
    internal static void CloseStream(object stream)
    {
      ((Stream)stream).Close();
    }

    [MethodImplAttribute(MethodImplOptions.NoInlining)]
    internal static void ApplyLicenseData(object data)
    {
      // Forwards to LoadLicense, so the byte[] cast there applies to data as well.
      LoadLicense(data);
    }

    #endregion
  }
}
