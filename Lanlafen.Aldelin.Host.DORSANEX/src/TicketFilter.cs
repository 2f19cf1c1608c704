using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Orm.Validation;
using Lanlafen.DORSANEX.Host.Localization;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Фильтр для создания заявки
    /// </summary>
    [HierarchyRoot]
    [Title("title_ticketFilters")]
    [Lanlafen.Orm.Weaving.EntityType]
	public class TicketFilter : ReferenceBookBase, IDPALocalizable<TicketFilterLocalization>
	{
        /// <summary>
        /// Локализации для полей с локализацией 
        /// </summary>
        [Field]
        public DORSANEXLocalizationSet<TicketFilterLocalization> Localizations { get; private set; }

        /// <inheritdoc/>
        [Title("title_name")]
        [LocalizableField]
        [NotNullOrEmptyConstraint]
        public string Name
        {
            // Name has no storage of its own: reads and writes go to the localization picked as
            // Current, so a value set under one language is not seen under another.
            get => Localizations.Current.Name;
            // Assigning writes only the current localization; the other languages keep their own
            // names, and the not-empty check applies to what Current returns.
            set => Localizations.Current.Name = value;
        }

        /// <summary>
        /// Оборудование, к которому применяется фильтр
        /// </summary>
        [Field]
        [Title("title_equipment")]
        [Association(OnTargetRemove = OnRemoveAction.Clear)]
        public EntitySet<Equipment> Equipment { get; set; }

        /// <summary>
        /// Типы работ, к которым применяется фильтр
        /// </summary>
        [Field]
        [Title("title_ticketGroups")]
        [Association(OnTargetRemove = OnRemoveAction.Clear)]
        public EntitySet<TicketGroup> TicketGroups { get; set; }

        /// <summary>
        /// Источники, к которым применяется фильтр
        /// </summary>
        [Field]
        [Title("title_ticketSources")]
        [Association(OnTargetRemove = OnRemoveAction.Clear)]
        public EntitySet<TicketSource> TicketSources { get; set; }

        /// <summary>
        /// Категории заявок, к которым применяется фильтр
        /// </summary>
        [Field]
        [Title("title_ticketTypes")]
        [Association(OnTargetRemove = OnRemoveAction.Clear)]
        public EntitySet<TicketType> TicketTypes { get; set; }

        /// <inheritdoc/>
        public override string GetDisplayText() => Name;
	}
}
