/*
 * Defines a named schedule template made of a day count and a set of shift entries. The name is
 * stored per language through the localization set. The shifts are owned through a paired
 * association whose other end is ScheduleTemplateShift.Template. Shifts are added by constructing
 * a ScheduleTemplateShift for this template, since the Shifts setter is private.
 */
using System;
using System.Runtime.Serialization;
using Lanlafen.DORSANEX.Host.Localization;
using Lanlafen.Orm;
using Lanlafen.Orm.Validation;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.DORSANEX;

[HierarchyRoot]
[Title("title_scheduleTemplate")]
public class ScheduleTemplate : ReferenceBookBase, IDPALocalizable<ScheduleTemplateLocalization>
{
    [Title("title_name")]
    [LocalizableField]
    [NotNullOrEmptyConstraint]
    public string Name
    {
        get => Localizations.Current.Name;
        set => Localizations.Current.Name = value;
    }

    [Field]
    public DORSANEXLocalizationSet<ScheduleTemplateLocalization> Localizations
    {
        get => GetFieldValue<DORSANEXLocalizationSet<ScheduleTemplateLocalization>>();
        private set => SetFieldValue(value);
    }
    
    /// <summary>
    /// No constraint limits DaysCount, so zero or a negative value is accepted by this class.
    /// </summary>
    [Field]
    [Title("title_scheduleTemplateDaysCount")]
    public int DaysCount
    {
        get => GetFieldValue<int>();
        set => SetFieldValue(value);
    }

    /// <summary>
    /// Removing the template deletes its shifts with it; removing a shift only drops it from
    /// this set.
    /// </summary>
    [Field]
    [Association(PairTo = nameof(ScheduleTemplateShift.Template), OnOwnerRemove = OnRemoveAction.Cascade, OnTargetRemove = OnRemoveAction.Deny)]
    [Title("title_scheduleTemplateShifts")]
    public EntitySet<ScheduleTemplateShift> Shifts
    {
        // Membership follows each shift's Template field; a ScheduleTemplateShift built with this
        // template shows up here through the association pairing.
        get => GetFieldValue<EntitySet<ScheduleTemplateShift>>();
        private set => SetFieldValue(value);
    }

    public override string GetDisplayText()
    {
        // Display text is the localized name of the current language.
        return Name;
    }
    
    public ScheduleTemplate()
    {
        try
        {
            // Runs after nothing else has been set; Name must still be filled before the
            // NotNullOrEmpty constraint is satisfied.
            Initialize(typeof(ScheduleTemplate));
        }
        catch (Exception exception)
        {
            InitializationError(typeof(ScheduleTemplate), exception);
            throw;
        }
    }
    
    protected ScheduleTemplate(SerializationInfo info, StreamingContext context) : base(info, context)
    {}

    protected ScheduleTemplate(Session session, EntityState state) : base(session, state)
    {}
}
