/*
 * Stores a TicketNotification's name for one culture, requires it to be non-empty, and returns it
 * as display text.
 */
using System.Globalization;
using Lanlafen.DORSANEX.Host.Localization;
using Lanlafen.Orm;
using Lanlafen.Orm.Validation;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
	/// <summary>
	/// Two localizations of one culture cannot share a name, per the unique index on Name and
	/// CultureName.
	/// </summary>
	[HierarchyRoot]
    [Index("Name", "CultureName", Unique = true)]
    public class TicketNotificationLocalization : DORSANEXLocalization<TicketNotification>, ILocalizationData, IDisplaysText
    {
	    [Field]
	    [NotNullOrEmptyConstraint]
	    public string Name { get; set; }

	    public TicketNotificationLocalization(Session session, CultureInfo culture, TicketNotification target) : base(session, culture, target)
	    {
	    }

	    public string GetDisplayText()
	    {
		    return Name;
	    }
    }
}
