/*
 * Defines the persisted overtime-reason reference book entry. It holds an optional code, a
 * localized name, a colour and a flag marking additional time. Its layout follows the downtime
 * reasons, but it has no category, type or deletion guard, and its constructor sets no defaults.
 */
using System;
using System.Runtime.Serialization;
using Lanlafen.DORSANEX.Host.Localization;
using Lanlafen.Orm;
using Lanlafen.Orm.Validation;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.DORSANEX;

[HierarchyRoot]
[Title("title_referenceBookReasonsOfOvertime")]
public class ReferenceBookReasonsOfOvertime : OrderedReferenceBook, IDPALocalizable<ReferenceBookReasonsOfOvertimeLocalization>
{
    /// <summary>
    /// Code has no constraint, so it may be left null or empty, unlike Name and Color.
    /// </summary>
    [Title("title_reasonCode")]
    [Field]
    public string Code
    {
        get => GetFieldValue<string>();
        set => SetFieldValue(value);
    }

    [Title("title_name")]
    [LocalizableField]
    [NotNullOrEmptyConstraint]
    public string Name
    {
        // Reads and writes only the Current localization inside Localizations, not a column of
        // this entity.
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
    
    [Title("title_isAdditionalTime")]
    [Field]
    public bool IsAdditionalTime
    {
        get => GetFieldValue<bool>();
        set => SetFieldValue(value);
    }
    
    [Field]
    public DORSANEXLocalizationSet<ReferenceBookReasonsOfOvertimeLocalization> Localizations
    {
        get => GetFieldValue<DORSANEXLocalizationSet<ReferenceBookReasonsOfOvertimeLocalization>>();
        private set => SetFieldValue(value);
    }

    public override string GetDisplayText()
    {
        return Name;
    }

    /// <summary>
    /// No field is preset here, so IsAdditionalTime starts at the bool default of false.
    /// </summary>
    public ReferenceBookReasonsOfOvertime()
    {
        try
        {
	        Initialize(typeof(ReferenceBookReasonsOfOvertime));
        }
        catch (Exception exception)
        {
            InitializationError(typeof(ReferenceBookReasonsOfOvertime), exception);
            throw;
        }
    }
    protected ReferenceBookReasonsOfOvertime(SerializationInfo info, StreamingContext context) : base(info, context)
    {}

    /// <summary>
    /// Wraps an existing entity state in a session without running Initialize.
    /// </summary>
    protected ReferenceBookReasonsOfOvertime(Session session, EntityState state) : base(session, state)
    {}
}
