/*
 * Holds one culture's required, non-empty name for a StructureSelectorTemplate and returns that
 * name as its display text.
 */
using System.Globalization;
using Lanlafen.DORSANEX.Host.Localization;
using Lanlafen.Orm;
using Lanlafen.Orm.Validation;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Unique over Name and CultureName: a name may repeat across cultures but not within one.
    /// </summary>
    [HierarchyRoot]
    [Index("Name", "CultureName", Unique = true)]
    public class StructureSelectorTemplateLocalization : DORSANEXLocalization<StructureSelectorTemplate>, ILocalizationData, IDisplaysText
    {
        [Field]
        [NotNullOrEmptyConstraint]
        public string Name { get; set; }

        public StructureSelectorTemplateLocalization(Session session, CultureInfo culture, StructureSelectorTemplate target) : base(session, culture, target)
        {
        }

        public string GetDisplayText()
        {
            return Name;
        }
    }
}
