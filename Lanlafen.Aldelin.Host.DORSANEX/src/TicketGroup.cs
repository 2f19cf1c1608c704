using System;

using Lanlafen.Orm;
using Lanlafen.Orm.Validation;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.DORSANEX.Host.Localization;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Группы заявок(внутренние, внешние)
    /// </summary>	
    [HierarchyRoot]
    [Title("title_referenceBookOfTicketGroup")]
    [Lanlafen.Orm.Weaving.EntityType]
	public class TicketGroup : ReferenceBookBase, IDPALocalizable<TicketGroupLocalization>
	{

        /// <summary>
        /// Наименование (в ед.)
        /// </summary>
        [Title("title_name")]
        [LocalizableField]
        [NotNullOrEmptyConstraint]
        public string Name
        {
            // Name is stored per language in Localizations, not as a column on this entity; the
            // getter returns the current-language entry.
            get => Localizations.Current.Name;
            set => Localizations.Current.Name = value;
        }

        /// <summary>
        /// Локализации для полей с локализацией 
        /// </summary>
        [Field]
        public DORSANEXLocalizationSet<TicketGroupLocalization> Localizations { get; private set; }

        /// <summary>
        /// Иконка
        /// </summary>
        [Title("title_icon")]
        [Field]
        public string Icon { get; set; }

        /// <summary>
        /// Порядок
        /// </summary>
        [Title("title_index")]
        [Field]
        [NotNullConstraint]
        [RangeConstraint(Min = 1, Max = 5)]
        public int Index { get; set; }

        /// <summary>
        /// Конструктор по умолчанию.
        /// </summary>
        public TicketGroup()
        {
        }

        /// <summary>
        /// Конструктор создания группы
        /// </summary>
        public TicketGroup(string icon, int index)
        {
            // Icon may be null; unlike Index it carries no constraint.
            Icon = icon;
            // Index must be between 1 and 5 when validated, and the constructor does not check it,
            // so TicketGroup(icon, 0) builds but fails validation later.
            Index = index;
        }

        /// <inheritdoc/>
        public override string GetDisplayText()
        {
            // Display text follows the current localization, so one group can show different text
            // per language.
            return Name;
        }
    }
}
