// Stand-in for the protector's licence-state API, as the 4.5.3 release calls it (ProtectionStatus):
// it loads a licence the protector issued, says whether it is licensed, what the licence carries, how
// much of the evaluation period is used, and what this machine's hardware id is.
// - A licence verifies only against the protector's key, which lives in its hidden data: there is no
//   key here, so no licence verifies and a loaded licence carries nothing.
// - The evaluation period is set in the protector's settings, which are absent: no evaluation days are
//   granted, the evaluation lock stays on, and the days used count from the first use on this machine.
// - The hardware id is read through WMI, as on Windows; where WMI is missing (Mono) each part is empty.
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Management;
using System.Security.Cryptography;
using System.Text;

public static class ProtectionStatus
{
    private static readonly object sync = new object();
    private static SortedList keyValues = new SortedList();
    private static bool licensed;
    private static string licenseHardwareId;

    public static string License_HardwareID
    {
        get { return licenseHardwareId; }
    }

    public static void LoadLicense(byte[] license)
    {
        lock (sync)
        {
            // No verification key is available, so the licence is refused and nothing it carries is
            // taken over.
            licensed = false;
            keyValues = new SortedList();
            licenseHardwareId = null;
        }
    }

    public static bool IsLicensed()
    {
        return licensed;
    }

    public static SortedList GetKeyValueList()
    {
        return keyValues;
    }

    public static bool IsEvaluationLockEnabled()
    {
        return true;
    }

    public static int GetEvaluationDays()
    {
        return 0;
    }

    public static int GetEvaluationDaysUsed()
    {
        DateTime start = GetEvaluationStart();
        // The first day counts as day one.
        return (int)(DateTime.UtcNow.Date - start.Date).TotalDays + 1;
    }

    public static bool IsExpirationDateLockEnabled()
    {
        return false;
    }

    public static DateTime GetExpirationDate()
    {
        return DateTime.MinValue;
    }

    public static string GetHardwareId(bool processor, bool board, bool adapter, bool disk)
    {
        StringBuilder parts = new StringBuilder();
        if (processor)
            parts.Append(ReadWmi("Win32_Processor", "ProcessorId")).Append('|');
        if (board)
            parts.Append(ReadWmi("Win32_BaseBoard", "SerialNumber")).Append('|');
        if (adapter)
            parts.Append(ReadWmi("Win32_NetworkAdapterConfiguration", "MACAddress")).Append('|');
        if (disk)
            parts.Append(ReadWmi("Win32_DiskDrive", "SerialNumber")).Append('|');
        byte[] hash;
        using (SHA1 sha = SHA1.Create())
            hash = sha.ComputeHash(Encoding.UTF8.GetBytes(parts.ToString()));
        StringBuilder id = new StringBuilder();
        for (int i = 0; i < 10; i += 2)
        {
            if (id.Length > 0)
                id.Append('-');
            id.Append(hash[i].ToString("X2", CultureInfo.InvariantCulture)).Append(hash[i + 1].ToString("X2", CultureInfo.InvariantCulture));
        }
        return id.ToString();
    }

    private static string ReadWmi(string className, string property)
    {
        try
        {
            using (ManagementClass management = new ManagementClass(className))
            using (ManagementObjectCollection instances = management.GetInstances())
            {
                foreach (ManagementBaseObject instance in instances)
                {
                    object value = instance[property];
                    if (value != null && value.ToString().Length > 0)
                        return value.ToString().Trim();
                }
            }
        }
        catch (Exception)
        {
            // No WMI here (Mono has none): the part stays empty.
        }
        return string.Empty;
    }

    private static DateTime GetEvaluationStart()
    {
        string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "ProtectorRuntime");
        string file = Path.Combine(folder, "evaluation.start");
        lock (sync)
        {
            DateTime start;
            if (File.Exists(file) && DateTime.TryParse(File.ReadAllText(file), CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal, out start))
                return start;
            start = DateTime.UtcNow;
            try
            {
                Directory.CreateDirectory(folder);
                File.WriteAllText(file, start.ToString("o", CultureInfo.InvariantCulture));
            }
            catch (Exception)
            {
                // Unwritable profile: the evaluation counts from now on every start.
            }
            return start;
        }
    }
}
