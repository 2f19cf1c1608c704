// Stand-in for the protector's licence-state API as the weaver plug-in calls it (LicenseService): the same
// API as ProtectionStatus (see there: no licence verifies, no evaluation days, the evaluation lock stays on);
// each member hands on to the one its use in LicenseManagement.LicenseHandler shows it to be.
using System;
using System.Collections;

public static class LicenseService
{
    public static object License_HardwareID
    {
        get { return ProtectionStatus.License_HardwareID; }
    }

    public static void LoadLicenseKey(byte[] license)
    {
        ProtectionStatus.LoadLicense(license);
    }

    public static bool IsLicenseKeyValid()
    {
        return ProtectionStatus.IsLicensed();
    }

    public static SortedList GetLicenseData()
    {
        return ProtectionStatus.GetKeyValueList();
    }

    public static bool IsTrialPeriodLimited()
    {
        return ProtectionStatus.IsEvaluationLockEnabled();
    }

    public static int GetTrialPeriod()
    {
        return ProtectionStatus.GetEvaluationDays();
    }

    public static int GetTrialDaysUsed()
    {
        return ProtectionStatus.GetEvaluationDaysUsed();
    }

    public static bool IsBuildExpirationEnabled()
    {
        return ProtectionStatus.IsExpirationDateLockEnabled();
    }

    public static DateTime GetBuildExpirationDate()
    {
        return ProtectionStatus.GetExpirationDate();
    }

    public static string GetHardwareId(bool processor, bool board, bool adapter, bool disk)
    {
        return ProtectionStatus.GetHardwareId(processor, board, adapter, disk);
    }
}
