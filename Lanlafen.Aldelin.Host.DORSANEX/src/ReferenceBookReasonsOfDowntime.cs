/*
 * Defines the persisted downtime-reason reference book entry. Its display name lives in a
 * per-language localization set, while colour, category, type and the two permission flags are
 * plain ORM fields. An entry tied to a system-defined reason reports itself as undeletable. The
 * public constructor turns both permission flags on before initializing. The two protected
 * constructors rebuild an instance from serialized data or from an existing session state.
 */
using System;
using System.Runtime.Serialization;
using Lanlafen.DORSANEX.Host.Localization;
using Lanlafen.Orm;
using Lanlafen.Orm.Validation;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.DORSANEX;

[HierarchyRoot]
[Title("title_downtimeReason")]
public class ReferenceBookReasonsOfDowntime : OrderedReferenceBook, ICanBeUndeletable, IDPALocalizable<ReferenceBookReasonsOfDowntimeLocalization>
{
    [Title("title_name")]
    [LocalizableField]
    [NotNullOrEmptyConstraint]
    public string Name
    {
        // Name is not a column of its own: both accessors go through the Current entry of
        // Localizations, so reading and writing touch only that one localization.
        get => Localizations.Current.Name;
        set => Localizations.Current.Name = value;
    }

    [Title("title_color")]
    [Field]
    [NotNullOrEmptyConstraint]
    public string Color
    {
        get => GetFieldValue<string>();
        set => SetFieldValue(value);
    }

    [Field]
    public DORSANEXLocalizationSet<ReferenceBookReasonsOfDowntimeLocalization> Localizations
    {
        get => GetFieldValue<DORSANEXLocalizationSet<ReferenceBookReasonsOfDowntimeLocalization>>();
        private set => SetFieldValue(value);
    }

    [Title("title_category")]
    [Field(DefaultValue = DowntimeCategory.Undefined)]
    public DowntimeCategory ReasonCategory
    {
        get => GetFieldValue<DowntimeCategory>();
        set => SetFieldValue(value);
    }

    [Title("title_type")]
    [Field]
    [NotNullConstraint]
    public ReferenceBookOfDowntimeReasonType ReasonType
    {
        get => GetFieldValue<ReferenceBookOfDowntimeReasonType>();
        set => SetFieldValue(value);
    }

    [Field]
    [IgnoreInEdit]
    public SystemDefinedReasonOfDowntime? SystemDefinedReasonOfDowntime
    {
        get => GetFieldValue<SystemDefinedReasonOfDowntime?>();
        set => SetFieldValue(value);
    }

    [Title("title_allowSetDowntimeReasonInAnalytics")]
    [Field]
    public bool AllowSetInAnalytics
    {
        get => GetFieldValue<bool>();
        set => SetFieldValue(value);
    }

    [Title("title_allowSetDowntimeReasonInOperator")]
    [Field]
    public bool AllowSetInOperator
    {
        get => GetFieldValue<bool>();
        set => SetFieldValue(value);
    }

    [Title("title_requireComment")]
    [Field]
    public bool IsImportant
    {
        get => GetFieldValue<bool>();
        set => SetFieldValue(value);
    }

    /// <summary>
    /// True exactly when SystemDefinedReasonOfDowntime holds a value; a null value keeps the entry
    /// deletable.
    /// </summary>
    public bool Undeletable => SystemDefinedReasonOfDowntime != null;

    public override string GetDisplayText()
    {
        return Name;
    }

    public ReferenceBookReasonsOfDowntime()
    {
        try
        {
            // Both flags are set before Initialize, so a newly created reason can be picked in
            // analytics and by operators unless it is changed later.
            AllowSetInAnalytics = true;
            AllowSetInOperator = true;
            Initialize(typeof(ReferenceBookReasonsOfDowntime));
        }
        catch (Exception exception)
        {
            // The failure is passed to InitializationError and then rethrown, so the caller still
            // gets the original exception.
            InitializationError(typeof(ReferenceBookReasonsOfDowntime), exception);
            throw;
        }
    }
    /// <summary>
    /// Restores an instance from serialized data and skips the defaults and Initialize call of the
    /// public constructor.
    /// </summary>
    protected ReferenceBookReasonsOfDowntime(SerializationInfo info, StreamingContext context) : base(info, context)
    {}

    protected ReferenceBookReasonsOfDowntime(Session session, EntityState state) : base(session, state)
    {}
}
