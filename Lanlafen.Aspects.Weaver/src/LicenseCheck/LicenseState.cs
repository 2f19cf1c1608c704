/*
 * Holds process-wide licensing state in static fields: status flags, counters, string values, an
 * evaluation kind, an expiry date, a sorted table and raw license bytes, each exposed through a
 * getter and setter pair. The static constructor and Reset give these the same starting values,
 * except that Reset loads a different product-key string and leaves machineName and expiryDate as
 * they were. Four delegate types back add and remove handler pairs that combine or remove
 * delegates under a type-wide lock. Key lookup, data comparison, validation and saving forward to
 * LicenseHelper, and LoadLicenseFile reads a whole file and sends its bytes down that same save
 * path.
 */
using System;
using System.Collections;
using System.IO;
using System.Runtime.CompilerServices;
using BWJcBC2InUHGac06km7;
using nAUGRD2mePlOOSSkNrt;

namespace LicenseCheck
{
    internal partial class LicenseState
    {
        /// <summary>
        /// Delegate type stored in stringProviderHandlers; AddStringProviderHandler casts the
        /// combined result to this type, so a handler of any other delegate type is rejected.
        /// </summary>
        public delegate string StringProvider();

        /// <summary>
        /// Delegate type stored in codeHandlers through AddCodeHandler and RemoveCodeHandler.
        /// </summary>
        public delegate bool CodeValidator(string code);

        /// <summary>
        /// Delegate type stored in activationHandlers through AddActivationHandler and
        /// RemoveActivationHandler.
        /// </summary>
        public delegate bool ActivationValidator(string harwareID, string confirmationCode);

        /// <summary>
        /// Delegate type stored in licenseHandlers through AddLicenseHandler and
        /// RemoveLicenseHandler.
        /// </summary>
        public delegate void LicenseCallback(byte[] license);

        /// <summary>
        /// All six status flags start false and go back to false on Reset; only their setters
        /// change them afterwards.
        /// </summary>
        private static bool activated;
        private static bool evaluation;
        private static bool trial;
        private static bool expired;
        private static bool verified;
        private static bool blocked;
        /// <summary>
        /// Counters start at zero and Reset sets them back to zero.
        /// </summary>
        private static int failureCount;
        private static int retryCount;
        /// <summary>
        /// Typed as object but read through a string cast, so storing a non-string value makes
        /// MachineName() throw InvalidCastException.
        /// </summary>
        private static object machineName;
        private static object productKey;
        /// <summary>
        /// Starts at 1, as does stateVersion, in both the static constructor and Reset.
        /// </summary>
        private static int daysRemaining;
        private static int loadAttempts;
        private static int stateVersion;
        private static License.EvaluationType evaluationKind;
        private static DateTime expiryDate;
        /// <summary>
        /// Holds a SortedList; LicenseTable() casts it back, so a value of another type set through
        /// SetLicenseTable makes that getter throw.
        /// </summary>
        private static object licenseTable;
        /// <summary>
        /// Starts as an empty byte array rather than null, so LicenseData() returns a zero-length
        /// array before any license bytes are set.
        /// </summary>
        private static object licenseData;
        /// <summary>
        /// Handler chains stay null until the first add; Delegate.Combine with a null source
        /// returns the added handler itself.
        /// </summary>
        private static object stringProviderHandlers;
        private static object activationHandlers;
        private static object licenseHandlers;
        private static object codeHandlers;

        /// <summary>
        /// The bootstrapper is initialized before InitializeInstance receives the new instance.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private LicenseState()
        {
            InitializeBootstrapper();
            InitializeInstance(this);
        }

        /// <summary>
        /// Runs once, before the first use of any static member, and sets every field except the
        /// four handler chains, which keep their null default.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static LicenseState()
        {
            InitializeBootstrapper();
            activated = false;
            evaluation = false;
            trial = false;
            expired = false;
            verified = false;
            blocked = false;
            failureCount = 0;
            retryCount = 0;
            machineName = MessageResources.GetString(40046);
            productKey = MessageResources.GetString(40098);
            daysRemaining = 1;
            loadAttempts = 0;
            stateVersion = 1;
            evaluationKind = License.EvaluationType.Trial_Days;
            // The expiry date starts at the local current time taken when the type is initialized.
            expiryDate = GetCurrentTime();
            licenseTable = new SortedList();
            licenseData = new byte[0];
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void Reset()
        {
            activated = false;
            evaluation = false;
            trial = false;
            expired = false;
            verified = false;
            blocked = false;
            failureCount = 0;
            retryCount = 0;
            // Reset reads a different resource id here than the static constructor uses, so
            // productKey after Reset may not match its first value.
            productKey = MessageResources.GetString(39994);
            daysRemaining = 1;
            loadAttempts = 0;
            stateVersion = 1;
            evaluationKind = License.EvaluationType.Trial_Days;
            // The result is not stored, so expiryDate keeps whatever value it held before Reset.
            GetCurrentTime();
            licenseTable = new SortedList();
            licenseData = new byte[0];
        }

        /// <summary>
        /// Synchronized on a static method locks on the type, so concurrent adds and removes on the
        /// same chain do not lose updates; a handler that is not a StringProvider makes
        /// Delegate.Combine throw ArgumentException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.Synchronized), SpecialName]
        public static void AddStringProviderHandler(object handler) =>
            stringProviderHandlers = (StringProvider)CombineHandlers(stringProviderHandlers, handler);

        /// <summary>
        /// Delegate.Remove takes out the last matching occurrence of the handler, leaves the chain
        /// unchanged if it is absent, and yields null once the chain is empty.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.Synchronized), SpecialName]
        public static void RemoveStringProviderHandler(object handler) =>
            stringProviderHandlers = (StringProvider)RemoveHandler(stringProviderHandlers, handler);

        /// <summary>
        /// Goes through FetchLicenseKey to LicenseHelper.GetLicenseKey and casts the result to
        /// string.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetLicenseKey() => 
            (string)FetchLicenseKey();

        [MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.Synchronized), SpecialName]
        public static void AddActivationHandler(object handler) =>
            activationHandlers = (ActivationValidator)CombineHandlers(activationHandlers, handler);

        [MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.Synchronized), SpecialName]
        public static void RemoveActivationHandler(object handler) =>
            activationHandlers = (ActivationValidator)RemoveHandler(activationHandlers, handler);

        /// <summary>
        /// Passes both values unchanged through CompareData to LicenseHelper.CompareLicenseData.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool CompareLicenseData(object first, object second) => 
            CompareData(first, second);

        [MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.Synchronized), SpecialName]
        public static void AddLicenseHandler(object handler) =>
            licenseHandlers = (LicenseCallback)CombineHandlers(licenseHandlers, handler);

        [MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.Synchronized), SpecialName]
        public static void RemoveLicenseHandler(object handler) =>
            licenseHandlers = (LicenseCallback)RemoveHandler(licenseHandlers, handler);

        /// <summary>
        /// Creates a new LicenseHelper for each call; data must be a byte array or the cast throws
        /// InvalidCastException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SaveLicense(object data)
        {
            new LicenseHelper().SaveLicense((byte[])data);
        }

        [MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.Synchronized), SpecialName]
        public static void AddCodeHandler(object handler) =>
            codeHandlers = (CodeValidator)CombineHandlers(codeHandlers, handler);

        [MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.Synchronized), SpecialName]
        public static void RemoveCodeHandler(object handler) =>
            codeHandlers = (CodeValidator)RemoveHandler(codeHandlers, handler);

        /// <summary>
        /// Forwards to LicenseHelper.IsLicenseValid through ValidateLicenseData.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsLicenseValid(object data) => 
            ValidateLicenseData(data);

        /// <summary>
        /// Opens the file read-only and sizes the buffer to the file length, so the whole file is
        /// read in a single call; a missing file throws FileNotFoundException from the FileStream
        /// constructor.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void LoadLicenseFile(object path)
        {
            FileStream stream = new FileStream((string)path, FileMode.Open, FileAccess.Read);
            byte[] buffer = new byte[GetStreamLength(stream)];
            // The count returned by Read is not checked, so any bytes a single call leaves unread
            // stay zero in the buffer.
            ReadStream(stream, buffer, 0, buffer.Length);
            CloseStream(stream);
            // The buffer flows through SaveLicenseData to SaveLicense and then to
            // LicenseHelper.SaveLicense.
            SaveLicenseData(buffer);
        }

        /// <summary>
        /// These accessor pairs read and write the fields directly with no locking, unlike the
        /// synchronized handler methods.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining), SpecialName]
        public static bool Activated() => 
            activated;

        [MethodImpl(MethodImplOptions.NoInlining), SpecialName]
        public static void SetActivated(bool value) =>
            activated = value;

        [MethodImpl(MethodImplOptions.NoInlining), SpecialName]
        public static string MachineName() => 
            (string)machineName;

        [MethodImpl(MethodImplOptions.NoInlining), SpecialName]
        public static void SetMachineName(object value) =>
            machineName = value;

        [MethodImpl(MethodImplOptions.NoInlining), SpecialName]
        public static string ProductKey() => 
            (string)productKey;

        [MethodImpl(MethodImplOptions.NoInlining), SpecialName]
        public static void SetProductKey(object value) =>
            productKey = value;

        [MethodImpl(MethodImplOptions.NoInlining), SpecialName]
        public static bool Evaluation() => 
            evaluation;

        [MethodImpl(MethodImplOptions.NoInlining), SpecialName]
        public static void SetEvaluation(bool value) =>
            evaluation = value;

        [MethodImpl(MethodImplOptions.NoInlining), SpecialName]
        public static bool Trial() => 
            trial;

        [MethodImpl(MethodImplOptions.NoInlining), SpecialName]
        public static void SetTrial(bool value) =>
            trial = value;

        [MethodImpl(MethodImplOptions.NoInlining), SpecialName]
        public static bool Expired() => 
            expired;

        [MethodImpl(MethodImplOptions.NoInlining), SpecialName]
        public static void SetExpired(bool value) =>
            expired = value;

        [MethodImpl(MethodImplOptions.NoInlining), SpecialName]
        public static bool Verified() => 
            verified;

        [MethodImpl(MethodImplOptions.NoInlining), SpecialName]
        public static void SetVerified(bool value) =>
            verified = value;

        [MethodImpl(MethodImplOptions.NoInlining), SpecialName]
        public static bool Blocked() => 
            blocked;

        [MethodImpl(MethodImplOptions.NoInlining), SpecialName]
        public static void SetBlocked(bool value) =>
            blocked = value;

        [MethodImpl(MethodImplOptions.NoInlining), SpecialName]
        public static int FailureCount() => 
            failureCount;

        [MethodImpl(MethodImplOptions.NoInlining), SpecialName]
        public static void SetFailureCount(int value) =>
            failureCount = value;

        [MethodImpl(MethodImplOptions.NoInlining), SpecialName]
        public static int RetryCount() => 
            retryCount;

        [MethodImpl(MethodImplOptions.NoInlining), SpecialName]
        public static void SetRetryCount(int value) =>
            retryCount = value;

        [MethodImpl(MethodImplOptions.NoInlining), SpecialName]
        public static int StateVersion() => 
            stateVersion;

        [MethodImpl(MethodImplOptions.NoInlining), SpecialName]
        public static void SetStateVersion(int value) =>
            stateVersion = value;

        [MethodImpl(MethodImplOptions.NoInlining), SpecialName]
        public static int DaysRemaining() => 
            daysRemaining;

        [MethodImpl(MethodImplOptions.NoInlining), SpecialName]
        public static void SetDaysRemaining(int value) =>
            daysRemaining = value;

        [MethodImpl(MethodImplOptions.NoInlining), SpecialName]
        public static int LoadAttempts() => 
            loadAttempts;

        [MethodImpl(MethodImplOptions.NoInlining), SpecialName]
        public static void SetLoadAttempts(int value) =>
            loadAttempts = value;

        [MethodImpl(MethodImplOptions.NoInlining), SpecialName]
        public static License.EvaluationType EvaluationKind() => 
            evaluationKind;

        [MethodImpl(MethodImplOptions.NoInlining), SpecialName]
        public static void SetEvaluationKind(License.EvaluationType value) =>
            evaluationKind = value;

        [MethodImpl(MethodImplOptions.NoInlining), SpecialName]
        public static byte[] LicenseData() => 
            (byte[])licenseData;

        [MethodImpl(MethodImplOptions.NoInlining), SpecialName]
        public static void SetLicenseData(object value) =>
            licenseData = value;

        [MethodImpl(MethodImplOptions.NoInlining), SpecialName]
        public static DateTime ExpiryDate() => 
            expiryDate;

        [MethodImpl(MethodImplOptions.NoInlining), SpecialName]
        public static void SetExpiryDate(DateTime value) =>
            expiryDate = value;

        [MethodImpl(MethodImplOptions.NoInlining), SpecialName]
        public static SortedList LicenseTable() => 
            (SortedList)licenseTable;

        [MethodImpl(MethodImplOptions.NoInlining), SpecialName]
        public static void SetLicenseTable(object value) =>
            licenseTable = value;

        /// <summary>
        /// Arguments are reordered before evaluation: BuildStatusMessage(a, b, c, d) calls
        /// Evaluate(b, d, a, c), so BuildStatusMessage(true, false, false, false) becomes
        /// Evaluate(false, false, true, false); the result is cast to string.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string BuildStatusMessage(bool first, bool second, bool third, bool fourth) => 
            (string)EvaluateFlags(second, fourth, first, third);

        /// <summary>
        /// Local time, not UTC.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static DateTime GetCurrentTime() => 
            DateTime.Now;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool CheckAvailable() => 
            true;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool CheckDisabled() => 
            false;

        /// <summary>
        /// Both arguments are cast to Delegate, so any non-delegate value throws
        /// InvalidCastException before combining.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object CombineHandlers(object source, object handler) => 
            Delegate.Combine((Delegate)source, (Delegate)handler);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object RemoveHandler(object source, object handler) => 
            Delegate.Remove((Delegate)source, (Delegate)handler);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object FetchLicenseKey() => 
            LicenseHelper.GetLicenseKey();

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool CompareData(object first, object second) => 
            LicenseHelper.CompareLicenseData(first, second);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool ValidateLicenseData(object data) => 
            LicenseHelper.IsLicenseValid(data);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static long GetStreamLength(object stream) => 
            ((FileStream)stream).Length;

        /// <summary>
        /// Returns the number of bytes actually read, which can be fewer than count.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int ReadStream(object stream, object buffer, int offset, int count) => 
            ((FileStream)stream).Read((byte[])buffer, offset, count);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void CloseStream(object stream)
        {
            ((FileStream)stream).Close();
        }

        /// <summary>
        /// Indirection used by LoadLicenseFile so file loading ends in the same SaveLicense path as
        /// direct callers.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SaveLicenseData(object data)
        {
            SaveLicense(data);
        }

        /// <summary>
        /// Forwards the flags in the order received; the reordering happens in BuildStatusMessage.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object EvaluateFlags(bool first, bool second, bool third, bool fourth) => 
            BKkyQm2OqkUV6dsbUZt.FlagEvaluator.Evaluate(first, second, third, fourth);

        /// <summary>
        /// Called by both constructors before they set any state.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void InitializeBootstrapper()
        {
            Bootstrap.Bootstrapper.Initialize();
        }
    }
}
