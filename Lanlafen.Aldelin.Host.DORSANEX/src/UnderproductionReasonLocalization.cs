/*
 * Keeps the required name of an UnderproductionReason in one culture and reports it as display
 * text.
 */
using System.Globalization;
using Lanlafen.DORSANEX.Host.Localization;
using Lanlafen.Orm;
using Lanlafen.Orm.Validation;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Names are unique per culture through the Name and CultureName index, yet the same name can
    /// appear under different cultures.
    /// </summary>
    [HierarchyRoot]
    [Index("Name", "CultureName", Unique = true)]
    public class UnderproductionReasonLocalization : DORSANEXLocalization<UnderproductionReason>, ILocalizationData, IDisplaysText
    {
        [Field]
        [NotNullOrEmptyConstraint]
        public string Name { get; set; }

        public UnderproductionReasonLocalization(Session session, CultureInfo culture, UnderproductionReason target) : base(session, culture, target)
        {
        }

        public string GetDisplayText()
        {
            return Name;
        }
    }
}
