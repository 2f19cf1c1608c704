/*
 * Stores a ticket category as a reference-book entry with a localized name, a required source, an
 * order Index limited to 1 through 8, a required color and an optional icon. Both constructors set
 * the default color, because the one taking a source chains to the parameterless one first.
 */
using System;

using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Orm.Validation;
using Lanlafen.DORSANEX.Host.Localization;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Категории заявок
    /// </summary>
    [HierarchyRoot]
    [Title("title_referenceBookOfTicketType")]
    [Lanlafen.Orm.Weaving.EntityType]
    public class TicketType : ReferenceBookBase, IDPALocalizable<TicketTypeLocalization>
	{
        /// <summary>
        /// Локализации для полей с локализацией 
        /// </summary>
        [Field]
        public DORSANEXLocalizationSet<TicketTypeLocalization> Localizations { get; private set; }

        /// <inheritdoc/>
        [Title("title_name")]
        [LocalizableField]
        [NotNullOrEmptyConstraint]
        public string Name
        {
            // Reads Name from the entry Localizations.Current returns; this type keeps no separate
            // value for it.
            get => Localizations.Current.Name;
            // Writing changes only that current entry's Name.
            set => Localizations.Current.Name = value;
        }

        /// <summary>
        /// Источник заявки.
        /// </summary>
        [Title("title_ticketSource")]
        [Field]
        [NotNullConstraint]
        public TicketSource TicketSource { get; set; }

        /// <summary>
        /// Порядок
        /// </summary>
        [Title("title_index")]
        [Field]
        [NotNullConstraint]
        [RangeConstraint(Min = 1, Max = 8)]
        public int Index { get; set; }

        /// <summary>
        /// Цвет
        /// </summary>
        [Title("title_color")]
        [Field]
        [NotNullConstraint]
        public string Color { get; set; }

        /// <summary>
        /// Иконка
        /// </summary>
        [Title("title_icon")]
        [Field]
        public string Icon { get; set; }

        /// <summary>
        /// Конструктор по умолчанию.
        /// </summary>
        public TicketType()
        {
            // Every new category starts with "#e9e9e9", so the NotNullConstraint on Color is met
            // even when no color is chosen; callers can overwrite it afterwards.
            Color = "#e9e9e9";
        }

        /// <summary>
        /// Конструктор создания категории заявки.
        /// </summary>
        public TicketType(TicketSource ticketSource)
            : this()
        {
            // this() has already run, so a category built from a source keeps the default color; a
            // null source leaves the NotNullConstraint on TicketSource unmet.
            TicketSource = ticketSource;
        }


        #region Implementation of IDisplayable

        /// <inheritdoc/>
        public override string GetDisplayText() => Name;

        #endregion
    }
}
