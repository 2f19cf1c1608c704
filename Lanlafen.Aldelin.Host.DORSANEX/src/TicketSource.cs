/*
 * Stores a ticket source as a reference-book entry with a localized name, a required ticket group
 * and its ticket categories. The categories set is declared as the pair of
 * TicketType.TicketSource, with Deny when the source itself is removed and Clear when a category
 * is removed.
 */
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Orm.Validation;
using Lanlafen.DORSANEX.Host.Localization;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Справочник источников заявок
    /// </summary>
    [HierarchyRoot]
    [Title("title_referenceBookOfTicketSource")]
    [Lanlafen.Orm.Weaving.EntityType]
	public class TicketSource : ReferenceBookBase, IDPALocalizable<TicketSourceLocalization>
	{
        /// <summary>
        /// Локализации для полей с локализацией 
        /// </summary>
        [Field]
        public DORSANEXLocalizationSet<TicketSourceLocalization> Localizations { get; private set; }

        /// <inheritdoc/>
        [Title("title_name")]
        [LocalizableField]
        [NotNullOrEmptyConstraint]
        public string Name
        {
            // Name has no storage of its own; it reads the Name of whichever entry
            // Localizations.Current returns.
            get => Localizations.Current.Name;
            // A write goes into that same current localization entry rather than into a field on
            // TicketSource.
            set => Localizations.Current.Name = value;
        }

        /// <summary>
        /// Группа заявок
        /// </summary>
        [Field]
        [NotNullConstraint]
        [Title("title_ticketGroup")]
        public TicketGroup TicketGroup { get; set; }

        /// <summary>
        /// Справочник категорий заявки.
        /// </summary>
        [Field]
        [Title("title_referenceBookOfTicketType")]
        [Association(PairTo = nameof(TicketSource), OnOwnerRemove = OnRemoveAction.Deny, OnTargetRemove = OnRemoveAction.Clear)]
        public DORSANEXEntitySet<TicketType> TicketTypes { get; private set; }

        /// <summary>
        /// Конструктор по умолчанию.
        /// </summary>
        public TicketSource()
        {
        }

        /// <summary>
        /// Конструктор создания источника
        /// </summary>
        public TicketSource(TicketGroup group)
        {
            // The parameterless constructor leaves TicketGroup unset, and so does passing null
            // here; either way the NotNullConstraint on TicketGroup stays unmet until a group is
            // assigned.
            TicketGroup = group;
        }

        /// <inheritdoc/>
        public override string GetDisplayText() => Name;
    }
}
