// Stand-in for the protector's licence-state API as the 4.6.8 release calls it, with the obfuscated
// member names its callers use (LicenseManager2 wraps each one). It is the same API as ProtectionStatus;
// each member hands on to the one LicenseManager2's wrapper and the 4.5.3 release's use show it to be.
using System;
using System.Collections;

public static class LicenseApi
{
    public static string License_HardwareID
    {
        get { return ProtectionStatus.License_HardwareID; }
    }

    public static void MpoTu1MsQg(object license)
    {
        ProtectionStatus.LoadLicense((byte[])license);
    }

    public static bool k1cTKRajcA()
    {
        return ProtectionStatus.IsLicensed();
    }

    public static SortedList eM8867WFu9()
    {
        return ProtectionStatus.GetKeyValueList();
    }

    public static bool JBrTSskFi1()
    {
        return ProtectionStatus.IsEvaluationLockEnabled();
    }

    public static int EocTcnGvwe()
    {
        return ProtectionStatus.GetEvaluationDays();
    }

    public static int LOETeHViyN()
    {
        return ProtectionStatus.GetEvaluationDaysUsed();
    }

    public static bool zUSTQtov1c()
    {
        return ProtectionStatus.IsExpirationDateLockEnabled();
    }

    public static DateTime akn87u1qGd()
    {
        return ProtectionStatus.GetExpirationDate();
    }

    public static string qFSTWuCC8I(bool processor, bool board, bool adapter, bool disk)
    {
        return ProtectionStatus.GetHardwareId(processor, board, adapter, disk);
    }
}
