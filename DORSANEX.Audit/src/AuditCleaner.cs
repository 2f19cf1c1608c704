using System;
using DORSANEX.Audit.Entities;
using DORSANEX.Audit.Options;
using DORSANEX.Core.Cleaning;
using DORSANEX.Core.Localization;

namespace DORSANEX.Audit;

/// <summary>
/// Clears the three kinds of audit records by their dates, oldest first.
/// </summary>
public class AuditCleaner : IServiceCleaner
{
    private readonly ICoreCleaner cleaner;
    private readonly ILocalizationService localization;

    public AuditCleaner(ICoreCleaner cleaner, ILocalizationService<CommonResources> localization)
    {
        this.cleaner = cleaner;
        this.localization = localization;
    }

    public int Clear(string entityName, DateTimeOffset toDate, int? maxRecordsCount)
    {
        switch (entityName)
        {
            case nameof(UserAction):
                return cleaner.ClearEntity<UserAction, DateTimeOffset>(session => session.Query.All<UserAction>(), x => x.Date < toDate, x => x.Date, maxRecordsCount);
            case nameof(SecurityAuditAction):
                return cleaner.ClearEntity<SecurityAuditAction, DateTimeOffset>(session => session.Query.All<SecurityAuditAction>(), x => x.Date < toDate, x => x.Date, maxRecordsCount);
            case nameof(UserSessionRecord):
                // A session is dated by its end, or by its start while no end has come in.
                return cleaner.ClearEntity<UserSessionRecord, DateTimeOffset?>(session => session.Query.All<UserSessionRecord>(), x => (x.EndDate ?? x.StartDate) < toDate, x => x.EndDate ?? x.StartDate, maxRecordsCount);
        }

        throw new NotSupportedException($"No cleaning for '{entityName}'.");
    }

    /// <summary>
    /// Each kind starts with the limits of <see cref="CleanOptions"/>.
    /// </summary>
    public DefaultClearSetting[] GetDefaultSettings()
    {
        var defaults = new CleanOptions();
        return new[]
        {
            new DefaultClearSetting(nameof(UserAction), defaults.DayCount, defaults.RecordCount),
            new DefaultClearSetting(nameof(UserSessionRecord), defaults.DayCount, defaults.RecordCount),
            new DefaultClearSetting(nameof(SecurityAuditAction), defaults.DayCount, defaults.RecordCount),
        };
    }

    public string GetLocalizedName(string entityName)
    {
        return entityName switch
        {
            nameof(UserAction) => localization.Translate(CommonResources.UserAction),
            nameof(UserSessionRecord) => localization.Translate(CommonResources.UserSessionRecord),
            nameof(SecurityAuditAction) => localization.Translate(CommonResources.SecurityAuditAction),
            _ => entityName
        };
    }
}
