/*
 * Stores an underproduction reason as an OrderedReferenceBook entry, unlike the ticket types here
 * that derive from ReferenceBookBase. It has a localized name and a color that must be neither
 * null nor empty.
 */
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Orm.Validation;
using Lanlafen.DORSANEX.Host.Localization;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Причина недопроизводства
    /// </summary>
    [HierarchyRoot]
    [Title("title_underproductionReason")]
    [Lanlafen.Orm.Weaving.EntityType]
    public class UnderproductionReason : OrderedReferenceBook, IDPALocalizable<UnderproductionReasonLocalization>
    {
        /// <summary>
        /// Локализации для полей с локализацией 
        /// </summary>
        [Field]
        public DORSANEXLocalizationSet<UnderproductionReasonLocalization> Localizations { get; private set; }

        /// <inheritdoc/>
        [Title("title_name")]
        [LocalizableField]
        [NotNullOrEmptyConstraint]
        public string Name
        {
            // Name is backed by the current localization entry rather than a field here, and
            // GetDisplayText returns this value.
            get => Localizations.Current.Name;
            // Assigning Name changes only the entry that Localizations.Current points to.
            set => Localizations.Current.Name = value;
        }

        /// <summary>
        /// Цвет
        /// </summary>
        [Title("title_color")]
        [Field]
        [NotNullOrEmptyConstraint]
        [ColorField]
        [ColorColumnGrid]
        public string Color { get; set; }

        /// <inheritdoc/>
        public override string GetDisplayText() => Name;
	}
}
