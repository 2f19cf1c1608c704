/*
 * Reads, writes and evaluates license state, combining a main license text, per-machine hardware
 * license files and a trial fallback into one LicenseInfo. The constructor first runs the
 * bootstrapper, then sets the clock-check file in the temp folder, the file version, the machine
 * key and the license folder, and later calls depend on these readonly fields. LoadLicense reads
 * the main text and each hardware file. BuildLicense then fills a fresh LicenseInfo in two passes:
 * ApplyLicense sets either signed fields or trial values, and ValidateHardwareLicense runs after
 * it. Signature checks hand decoded bytes to LicenseApi and read the verdict and fields back from
 * it, so LicenseApi holds state shared across calls. IsClockRolledBack and TouchLicenseFile share
 * a temp file whose write time marks the last check.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using App.Licensing2;
using App.Extensions;

namespace Licensing
{
    public sealed partial class LicenseManager2
    {
        /// <summary>
        /// Folder holding the main license file and the hardware license files. It comes from a
        /// folder beside the constructor's path when that folder exists, otherwise from the common
        /// application data folder.
        /// </summary>
        private readonly object licenseFolder;

        /// <summary>
        /// Path in the user temp folder. TouchLicenseFile updates its last write time and
        /// IsClockRolledBack reads it.
        /// </summary>
        private readonly object clockCheckFile;

        /// <summary>
        /// Machine key computed once in the constructor. It is used in hardware file names and
        /// search patterns, and compared with the id LicenseApi reports after a hardware signature
        /// check.
        /// </summary>
        public readonly object HardwareId;

        /// <summary>
        /// File version of the executing assembly, read from its AssemblyFileVersionAttribute.
        /// </summary>
        public readonly object AppVersion;

        /// <summary>
        /// Creates the license folder when it is missing, so later writes and searches in it
        /// succeed. Returns the main license file's full text, or null when that file does not
        /// exist; a null result sends BuildLicense down the trial path.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string ReadLicenseText()
        {
            if (!DirectoryExists(licenseFolder))
            {
                CreateDirectory(licenseFolder);
            }
            string licensePath = (string)CombinePaths(licenseFolder, ResourceStrings.StringTable.oKmsK9LhMR(5004));
            if (!FileExists(licensePath))
            {
                return null;
            }
            return (string)ReadAllText(licensePath);
        }

        /// <summary>
        /// Order matters: ApplyLicense fills the payload, type and dates first, and
        /// ValidateHardwareLicense then reads RequiresHardwareLicense from the same object.
        /// Messages from both steps collect in one LicenseInfo, and each call starts from a new
        /// one.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public LicenseInfo BuildLicense(string e, string o)
        {
            LicenseInfo license = new LicenseInfo();
            ApplyLicense(license, e);
            ValidateHardwareLicense(license, o);
            return license;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ApplyLicense(LicenseInfo e, string o)
        {
            // Null or empty text means there is no main license, so trial values are used instead
            // of parsing.
            if (!IsNullOrEmpty(o))
            {
                ParseLicense(e, o);
            }
            else
            {
                ApplyTrial(e);
            }
        }

        /// <summary>
        /// Fields are read from LicenseApi after VerifySignature has run. A failed signature does
        /// not stop parsing; it only leaves IsSignatureValid false. Parse errors propagate: an
        /// unreadable date throws FormatException, and a type name not in LicenseType throws
        /// ArgumentException, since Enum.Parse is case-sensitive here.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ParseLicense(LicenseInfo e, string o)
        {
            bool signatureValid = VerifySignature(e, o, ResourceStrings.StringTable.oKmsK9LhMR(5054));
            Dictionary<string, string> fields = GetLicenseFields();
            string payload = DictionaryExtensions.y9y0OElnB4<string, string>(fields, ResourceStrings.StringTable.oKmsK9LhMR(5072), ResourceStrings.StringTable.oKmsK9LhMR(5100));
            string expiration = DictionaryExtensions.y9y0OElnB4<string, string>(fields, ResourceStrings.StringTable.oKmsK9LhMR(5110), ResourceStrings.StringTable.oKmsK9LhMR(5154));
            // With these flags a date without an offset is taken as UTC and returned with Kind
            // Utc, so it lines up with the UtcNow-based trial dates.
            DateTime expirationDate = ParseDate(expiration, GetInvariantFormat(), DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal);
            string typeName = DictionaryExtensions.y9y0OElnB4<string, string>(fields, ResourceStrings.StringTable.oKmsK9LhMR(5178), ResourceStrings.StringTable.oKmsK9LhMR(5206));
            Lanlafen.Licensing.LicenseType licenseType = (Lanlafen.Licensing.LicenseType)ParseEnum(typeof(Lanlafen.Licensing.LicenseType), typeName);
            e.LicensePayload = payload;
            e.LicenseType = licenseType;
            e.ExpirationDate = expirationDate;
            e.IsSignatureValid = signatureValid;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ApplyTrial(LicenseInfo e)
        {
            int daysLeft = GetDaysLeft();
            int graceDays = GetGraceDays();
            DateTime now = GetUtcNow();
            // Expiry is now plus daysLeft minus graceDays plus one, cut to midnight. Example: 10
            // days left, 3 grace days and 15:00 on the 1st give AddDays(8), which is 15:00 on the
            // 9th, and Date turns it into 00:00 on the 9th.
            DateTime expiration = now.AddDays((double)(daysLeft - graceDays + 1));
            DateTime expirationDate = expiration.Date;
            bool withinTrial = true;
            // withinTrial stays true unless CheckLicenseState is true, in which case it needs
            // daysLeft >= graceDays. For example, 2 days left with 3 grace days gives false.
            if (CheckLicenseState())
            {
                withinTrial = daysLeft >= graceDays;
            }
            bool clockValid = true;
            // The clock check runs only when IsLicenseValid is true. It passes when the last check
            // time, converted to UTC, falls on today's UTC date or later, compared by date alone.
            if (IsLicenseValid())
            {
                DateTime lastCheck = GetLastCheckTime().ToUniversalTime();
                clockValid = IsOnOrAfter(lastCheck.Date, GetUtcNow().Date);
            }
            e.LicensePayload = ResourceStrings.StringTable.oKmsK9LhMR(5234);
            e.LicenseType = Lanlafen.Licensing.LicenseType.Trial;
            // Trial results store the day counts in MaxNodes and LicenseVersion. Here
            // IsSignatureValid means both the trial check and the clock check passed.
            e.MaxNodes = daysLeft;
            e.LicenseVersion = graceDays;
            e.ExpirationDate = expirationDate;
            e.IsSignatureValid = withinTrial && clockValid;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ValidateHardwareLicense(LicenseInfo e, string o)
        {
            // Without a hardware requirement both flags are set true and the hardware text is not
            // examined.
            if (!RequiresHardwareBinding(e))
            {
                e.IsHardwareBound = true;
                e.IsNotExpired = true;
                return;
            }
            bool hasLicense = !IsNullOrEmpty(o);
            bool matches = false;
            // The hardware text must decode and verify before the machine id is compared. A bad
            // signature leaves matches false, but IsHardwareBound is still true when text was
            // given.
            if (hasLicense && VerifySignature(e, o, ResourceStrings.StringTable.oKmsK9LhMR(5244)))
            {
                string currentId = (string)GetHardwareId();
                // Ordinal, case-sensitive comparison of the id LicenseApi reports after
                // verification with this instance's key. A mismatch appends the formatted message,
                // which holds both ids, to the license.
                bool sameMachine = AreEqual(currentId, HardwareId);
                string message = (string)FormatString(ResourceStrings.StringTable.oKmsK9LhMR(5264), HardwareId, currentId);
                AddLicenseMessage(e, sameMachine, message);
                if (sameMachine)
                {
                    matches = true;
                }
            }
            // IsHardwareBound only records that hardware text was supplied. IsNotExpired records
            // whether that text verified and matched this machine.
            e.IsHardwareBound = hasLicense;
            e.IsNotExpired = matches;
        }

        /// <summary>
        /// Tries the hardware files in GetLicenseFiles order and returns the first license whose
        /// IsNotExpired is true. If none match, it returns the one built from the last file; with
        /// no files, it builds with null hardware text. The main text is parsed again for each
        /// file, so each candidate has its own messages. ReadLicenseText runs first, creating the
        /// folder that GetLicenseFiles searches.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public LicenseInfo LoadLicense()
        {
            string text = ReadLicenseText();
            string[] files = GetLicenseFiles();
            if (files.Length == 0)
            {
                return BuildLicense(text, null);
            }
            LicenseInfo license = null;
            for (int i = 0; i < files.Length; i++)
            {
                string hardwareLicense = (string)ReadAllText(files[i]);
                license = BuildLicense(text, hardwareLicense);
                if (license.IsNotExpired)
                {
                    return license;
                }
            }
            return license;
        }

        /// <summary>
        /// Writes the text to a fixed file name in the license folder, replacing any existing
        /// content. The folder must already exist, as ReadLicenseText ensures; otherwise
        /// File.WriteAllText throws DirectoryNotFoundException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SaveLicenseFile(string e)
        {
            string text = (string)CombinePaths(licenseFolder, ResourceStrings.StringTable.oKmsK9LhMR(5370));
            WriteAllText(text, e);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SaveHardwareLicense(string e)
        {
            // The file name is formatted from HardwareId and a fixed suffix, which ties the file
            // to this machine key; an existing file with that name is overwritten.
            string text = (string)CombinePaths(licenseFolder, FormatString(ResourceStrings.StringTable.oKmsK9LhMR(5420), HardwareId, ResourceStrings.StringTable.oKmsK9LhMR(5438)));
            WriteAllText(text, e);
        }

        /// <summary>
        /// Deletes every file GetLicenseFiles finds for this machine key. File.Delete ignores a
        /// missing file, but other IO errors propagate and stop the loop.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void DeleteLicenseFiles()
        {
            string[] files = GetLicenseFiles();
            for (int i = 0; i < files.Length; i++)
            {
                DeleteFile(files[i]);
            }
        }

        /// <summary>
        /// True when the check file's write time lies in the future or more than one day in the
        /// past. Example: with a write at 10:00 on the 1st, 09:00 on the 2nd gives false and 10:01
        /// on the 2nd gives true. A missing file reports 1601-01-01 UTC and so gives true, and any
        /// exception also gives true.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool IsClockRolledBack()
        {
            try
            {
                DateTime lastWrite = GetLastWriteTimeUtc(clockCheckFile);
                DateTime now = GetUtcNow();
                if (IsAfter(lastWrite, now))
                {
                    return true;
                }
                return IsAfter(now, AddTime(lastWrite, DaysToTimeSpan(1.0)));
            }
            catch
            {
                return true;
            }
        }

        /// <summary>
        /// FileMode.Create creates or truncates the check file, moving its last write time to now
        /// for the next IsClockRolledBack. Failures are ignored.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void TouchLicenseFile()
        {
            try
            {
                DisposeStream(new FileStream((string)clockCheckFile, FileMode.Create, FileAccess.Write, FileShare.Write));
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Joins the matches for two suffixes and keeps the first suffix's files first; this order
        /// decides which file LoadLicense tries first.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string[] GetLicenseFiles()
        {
            return Enumerable.ToArray(Enumerable.Concat(FindLicenseFiles(ResourceStrings.StringTable.oKmsK9LhMR(5450)), FindLicenseFiles(ResourceStrings.StringTable.oKmsK9LhMR(5462))));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private IEnumerable<string> FindLicenseFiles(string e)
        {
            // The search pattern is formatted from HardwareId and the suffix, so only files for
            // this machine key match, and only in the top folder.
            return Directory.GetFiles((string)licenseFolder, string.Format(ResourceStrings.StringTable.oKmsK9LhMR(5472), HardwareId, (object)e));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private Dictionary<string, string> GetLicenseFields()
        {
            Dictionary<string, string> dictionary = new Dictionary<string, string>();
            for (int i = 0; i < LicenseApi.eM8867WFu9().Count; i++)
            {
                string key = LicenseApi.eM8867WFu9().GetKey(i).ToString();
                string value = LicenseApi.eM8867WFu9().GetByIndex(i).ToString();
                dictionary.Add(key, value);
            }
            return dictionary;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void SetLicenseMessage(object e, bool o, object p)
        {
            if (o)
            {
                return;
            }
            LicenseInfo license = (LicenseInfo)e;
            if (!IsNullOrEmpty(license.HardwareId))
            {
                license.HardwareId = (string)ConcatStrings(license.HardwareId, GetNewLine());
            }
            else
            {
                license.HardwareId = string.Empty;
            }
            license.HardwareId = (string)ConcatStrings(license.HardwareId, p);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string GetFileVersion()
        {
            // Enumerable.First throws InvalidOperationException when the executing assembly has no
            // AssemblyFileVersionAttribute.
            AssemblyFileVersionAttribute assemblyFileVersionAttribute = Enumerable.First(Enumerable.Cast<AssemblyFileVersionAttribute>((IEnumerable)GetCustomAttributes2(GetExecutingAssembly(), typeof(AssemblyFileVersionAttribute), false)));
            return (string)GetFileVersionValue(assemblyFileVersionAttribute);
        }

        /// <summary>
        /// Trims and Base64-decodes o. A decoding failure records a message labelled with p and
        /// returns false without calling LicenseApi. Otherwise the bytes go to ProcessBuffer and
        /// the verdict is read afterwards from IsSignatureValid. A message is passed on both
        /// outcomes, but SetLicenseMessage keeps it only on failure.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool VerifySignature(LicenseInfo e, string o, string p)
        {
            byte[] buffer;
            try
            {
                buffer = (byte[])FromBase64(TrimString(o));
            }
            catch
            {
                AddLicenseMessage(e, false, FormatMessage(ResourceStrings.StringTable.oKmsK9LhMR(5490), p));
                return false;
            }
            ProcessBuffer(buffer);
            bool valid = IsSignatureValid();
            AddLicenseMessage(e, valid, FormatMessage(ResourceStrings.StringTable.oKmsK9LhMR(5566), p));
            return valid;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string GetCommonLicenseFolder()
        {
            // Path under the all-users application data folder, used when no local folder exists.
            return (string)CombinePaths(GetSpecialFolder(Environment.SpecialFolder.CommonApplicationData), ResourceStrings.StringTable.oKmsK9LhMR(5646));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string FindLocalLicenseFolder(object e)
        {
            string directory = (string)GetDirectoryName(e);
            string parent = (string)GetFullPath(CombinePaths(directory, ResourceStrings.StringTable.oKmsK9LhMR(5680)));
            string result = (string)CombinePaths(parent, ResourceStrings.StringTable.oKmsK9LhMR(5688));
            if (!DirectoryExists(result))
            {
                return null;
            }
            return result;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public LicenseManager2(string e)
        {
            ResetLicenseState();
            InitializeInstance(this);
            clockCheckFile = CombinePaths(GetTempPath(), ResourceStrings.StringTable.oKmsK9LhMR(5708));
            AppVersion = GetAssemblyVersion();
            // Arguments go unchanged to LicenseApi.qFSTWuCC8I. The same key is used for file names
            // and comparisons for the whole lifetime of this instance.
            HardwareId = GetMachineKey(true, true, false, false);
            // Prefers a folder found relative to e over the shared application data folder.
            licenseFolder = LoadLicenseText(e) ?? GetDefaultLicensePath();
            BuildLicense(null, null);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool DirectoryExists(object e)
        {
            return Directory.Exists((string)e);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object CreateDirectory(object e)
        {
            return Directory.CreateDirectory((string)e);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object CombinePaths(object e, object o)
        {
            return Path.Combine((string)e, (string)o);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool FileExists(object e)
        {
            return File.Exists((string)e);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ReadAllText(object e)
        {
            return File.ReadAllText((string)e);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsNullOrEmpty(object e)
        {
            return string.IsNullOrEmpty((string)e);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetInvariantFormat()
        {
            return DateTimeFormatInfo.InvariantInfo;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static DateTime ParseDate(object e, object o, DateTimeStyles p)
        {
            return DateTime.Parse((string)e, (IFormatProvider)o, p);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ParseEnum(Type e, object o)
        {
            return Enum.Parse(e, (string)o);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetDaysLeft()
        {
            return LicenseApi.EocTcnGvwe();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetGraceDays()
        {
            return LicenseApi.LOETeHViyN();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static DateTime GetUtcNow()
        {
            return DateTime.UtcNow;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool CheckLicenseState()
        {
            return LicenseApi.JBrTSskFi1();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsLicenseValid()
        {
            return LicenseApi.zUSTQtov1c();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static DateTime GetLastCheckTime()
        {
            return LicenseApi.akn87u1qGd();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsOnOrAfter(DateTime e, DateTime o)
        {
            return e >= o;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool RequiresHardwareBinding(object e)
        {
            return ((LicenseInfo)e).RequiresHardwareLicense;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetHardwareId()
        {
            return LicenseApi.License_HardwareID;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool AreEqual(object e, object o)
        {
            return (string)e == (string)o;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object FormatString(object e, object o, object p)
        {
            return string.Format((string)e, o, p);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void AddLicenseMessage(object e, bool o, object p)
        {
            SetLicenseMessage(e, o, p);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void WriteAllText(object e, object o)
        {
            File.WriteAllText((string)e, (string)o);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void DeleteFile(object e)
        {
            File.Delete((string)e);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static DateTime GetLastWriteTimeUtc(object e)
        {
            return File.GetLastWriteTimeUtc((string)e);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsAfter(DateTime e, DateTime o)
        {
            return e > o;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static TimeSpan DaysToTimeSpan(double e)
        {
            return TimeSpan.FromDays(e);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static DateTime AddTime(DateTime e, TimeSpan o)
        {
            return e + o;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void DisposeStream(object e)
        {
            ((Stream)e).Dispose();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetNewLine()
        {
            return Environment.NewLine;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ConcatStrings(object e, object o)
        {
            return string.Concat((string)e, (string)o);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetExecutingAssembly()
        {
            return Assembly.GetExecutingAssembly();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetCustomAttributes2(object e, Type o, bool p)
        {
            return ((Assembly)e).GetCustomAttributes(o, p);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetFileVersionValue(object e)
        {
            return ((AssemblyFileVersionAttribute)e).Version;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object TrimString(object e)
        {
            return ((string)e).Trim();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object FromBase64(object e)
        {
            return Convert.FromBase64String((string)e);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object FormatMessage(object e, object o)
        {
            return string.Format((string)e, o);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ProcessBuffer(object e)
        {
            LicenseApi.MpoTu1MsQg(e);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsSignatureValid()
        {
            return LicenseApi.k1cTKRajcA();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetSpecialFolder(Environment.SpecialFolder e)
        {
            return Environment.GetFolderPath(e);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetDirectoryName(object e)
        {
            return Path.GetDirectoryName((string)e);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetFullPath(object e)
        {
            return Path.GetFullPath((string)e);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ResetLicenseState()
        {
            Bootstrap.Bootstrapper.Initialize();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void InitializeInstance(object e)
        {
            Bootstrap.Bootstrapper.Initialize();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetTempPath()
        {
            return Path.GetTempPath();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetAssemblyVersion()
        {
            return GetFileVersion();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetMachineKey(bool e, bool o, bool p, bool a)
        {
            return LicenseApi.qFSTWuCC8I(e, o, p, a);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object LoadLicenseText(object e)
        {
            return FindLocalLicenseFolder(e);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetDefaultLicensePath()
        {
            return GetCommonLicenseFolder();
        }
    }
}
