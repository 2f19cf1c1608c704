/*
 * Stores a TicketSource's non-empty name for a single culture and returns it from GetDisplayText.
 */
using System.Globalization;
using Lanlafen.DORSANEX.Host.Localization;
using Lanlafen.Orm;
using Lanlafen.Orm.Validation;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
	[HierarchyRoot]
    public class TicketSourceLocalization : DORSANEXLocalization<TicketSource>, ILocalizationData, IDisplaysText
    {
	    [Field]
	    [NotNullOrEmptyConstraint]
	    public string Name { get; set; }

	    public string GetDisplayText()
        {
            return Name;
        }

	    /// <summary>
	    /// Passes session, culture and target straight to the base localization; no state is set
	    /// here.
	    /// </summary>
	    public TicketSourceLocalization(Session session, CultureInfo culture, TicketSource target) : base(session, culture, target)
	    {
	    }
    }
}
