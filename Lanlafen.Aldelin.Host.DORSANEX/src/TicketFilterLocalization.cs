/*
 * Holds one culture's required, non-empty name for a TicketFilter and uses that name as its
 * display text.
 */
using System.Globalization;
using Lanlafen.DORSANEX.Host.Localization;
using Lanlafen.Orm;
using Lanlafen.Orm.Validation;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// The unique Name and CultureName index lets a name repeat across cultures but not within one.
    /// </summary>
    [HierarchyRoot]
    [Index("Name", "CultureName", Unique = true)]
    public class TicketFilterLocalization : DORSANEXLocalization<TicketFilter>, ILocalizationData, IDisplaysText
    {
        [Field]
        [NotNullOrEmptyConstraint]
        public string Name { get; set; }

        public TicketFilterLocalization(Session session, CultureInfo culture, TicketFilter target) : base(session, culture, target)
        {
        }

        public string GetDisplayText()
        {
            return Name;
        }
    }
}
