/*
 * Checks a licence against the running host and produces ValidationField results: it compares the
 * licence's host UID with the application's own UID, compares the work centres in use with the
 * licensed limit, and reports whether the planning (APS) module is on. ValidateFields is the entry
 * point. It rejects a licence without host data, stops while the system is not running, reads the
 * work-centre count once, and then hands off by licence type to the trial, no-HID or production
 * checks. The UID and equipment reads go through in-scope executors. Because every method is an
 * iterator, those reads happen only when the caller enumerates the results, and they run again on
 * each enumeration.
 */
using DORSANEX.Core.DependencyInjection;
using DORSANEX.Core.Localization;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.LicenseManagement;
using LicenseType = Lanlafen.DORSANEX.LicenseManagement.LicenseType;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class DorsanexHostLicenseValidator : ILicenseValidator
{
    private readonly IInScopeExecutor<IApplicationUidProvider> uidProviderExecutor;
    private readonly IInScopeExecutor<IEquipmentDataService> equipmentDataService;
    private readonly ISystemStatusProvider systemStatusProvider;
    /// <summary>
    /// There are two services of the same resource type: localization supplies check labels and
    /// error texts, while licenseLocalizaton supplies only the APS on/off texts.
    /// </summary>
    private readonly ILocalizationService<LocalizationResources> localization;
    private readonly ILocalizationService<LocalizationResources> licenseLocalizaton;

    /// <summary>
    /// A missing licence limit is shown as 0, e.g. "3 / 0".
    /// </summary>
    private string FormatWorkCentersCount(int currentWorkCentersCount, int? licenseWorkCentersCount)
    {
        return $"{currentWorkCentersCount} / {licenseWorkCentersCount ?? 0}";
    }

    private IEnumerable<ValidationField> ValidateTrial(License license)
    {
        // The UID is compared with == against the licence's host UID. A mismatch yields an error
        // field that carries the licence's UID, not the application's.
        var uid = uidProviderExecutor.ExecuteRead(x => x.GetUid());
        yield return uid == license.Host.UID
            ? ValidationField.Valid("UID", license.Host.UID)
            : ValidationField.Error("UID", license.Host.UID, localization.Translate("incorrectApplicationUid"));

        // Trial licences always report the planning module as switched on, whatever the licence's
        // APS setting.
        var apsField = ValidateAps("True");
        if (apsField != null)
        {
            yield return apsField;
        }
    }

    /// <summary>
    /// No-HID licences skip both the UID check and the work-centre check, so the only field yielded
    /// is APS, reported as switched on.
    /// </summary>
    private IEnumerable<ValidationField> ValidateTrialNoHid()
    {
        var apsField = ValidateAps("True");
        if (apsField != null)
        {
            yield return apsField;
        }
    }

    private IEnumerable<ValidationField> ValidateProduction(License license, int currentWorkCentersCount)
    {
        var uid = uidProviderExecutor.ExecuteRead(x => x.GetUid());
        yield return uid == license.Host.UID
            ? ValidationField.Valid("UID", license.Host.UID)
            : ValidationField.Error("UID", license.Host.UID, localization.Translate("incorrectApplicationUid"));

        // A missing work-centre limit counts as 0, so any existing work centre makes a production
        // licence fail this check.
        var workCentersCount = license.Host.WorkCenters ?? 0;

        // Equal counts pass. For example, 5 work centres against a limit of 5 is valid, while 6
        // against 5 is an error shown as "6 / 5".
        if (currentWorkCentersCount > workCentersCount)
        {
            yield return ValidationField.Error(
                localization.Translate("workCenterCountFull"),
                FormatWorkCentersCount(currentWorkCentersCount, workCentersCount),
                localization.Translate("wrongWorkCenterCount"));
        }
        else
        {
            yield return ValidationField.Valid(
                localization.Translate("workCenterCountFull"),
                FormatWorkCentersCount(currentWorkCentersCount, license.Host.WorkCenters));
        }

        // Unlike trial licences, a production licence passes its own APS setting string, so any
        // value other than exactly "True" shows as switched off.
        var apsField = ValidateAps(license.APS.Enabled);
        if (apsField != null)
        {
            yield return apsField;
        }
    }

    private ValidationField? ValidateAps(string apsEnabled)
    {
        // Only the exact string "True" counts as enabled; case differences and null both fall to
        // "switched off". Neither branch produces an error.
        return apsEnabled switch
        {
            "True" => ValidationField.Valid("APS", licenseLocalizaton.Translate("switchedOnLicense")),
            var _ => ValidationField.Valid("APS", licenseLocalizaton.Translate("switchedOffLicense"), ""),
        };
    }

    /// <summary>
    /// Lazily yields check results. A licence without host data gives a single error. While the
    /// system is not started nothing is yielded, so no count or UID is read.
    /// </summary>
    public IEnumerable<ValidationField> ValidateFields(License license)
    {
        if (license.Host == null)
        {
            yield return ValidationField.Error("DORSANEX Host", null, localization.Translate("noDorsanexHostLicenseInformation"));
            yield break;
        }
        // The host-data check comes first, so a licence without host data is reported even while
        // the system is not running.
        if (systemStatusProvider.SystemStatus != SystemStatus.Running)
        {
            yield break;
        }
        // The count is read before the type dispatch, so it is also queried for trial and no-HID
        // licences, which never use it.
        var workCenterCount = equipmentDataService.ExecuteRead(x => x.GetWorkCenterCount());

        // An unknown licence type throws ArgumentOutOfRangeException only when enumeration reaches
        // this point, after the count has already been read, not when ValidateFields is called.
        var fields = license.Type switch
        {
            LicenseType.Trial => ValidateTrial(license),
            LicenseType.NoHid => ValidateTrialNoHid(),
            LicenseType.Production => ValidateProduction(license, workCenterCount),
            var _ => throw new ArgumentOutOfRangeException(nameof(license), license.Type, null),
        };
        // Results from the chosen type-specific iterator are passed through one by one, so the
        // caller sees them in the order that iterator yields them.
        foreach (var field in fields)
        {
            yield return field;
        }
    }

    public DorsanexHostLicenseValidator(
        IInScopeExecutor<IApplicationUidProvider> uidProviderExecutor,
        IInScopeExecutor<IEquipmentDataService> equipmentDataService,
        ISystemStatusProvider systemStatusProvider,
        ILocalizationService<LocalizationResources> localization,
        ILocalizationService<LocalizationResources> licenseLocalizaton)
    {
        this.uidProviderExecutor = uidProviderExecutor;
        this.equipmentDataService = equipmentDataService;
        this.systemStatusProvider = systemStatusProvider;
        this.localization = localization;
        this.licenseLocalizaton = licenseLocalizaton;
    }
}
