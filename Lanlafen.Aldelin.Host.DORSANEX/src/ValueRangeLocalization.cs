/*
 * Keeps a ValueRange's required name for one culture and reports it from GetDisplayText.
 */
using System.Globalization;
using Lanlafen.DORSANEX.Host.Localization;
using Lanlafen.Orm;
using Lanlafen.Orm.Validation;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
	/// <summary>
	/// The unique index on Name and CultureName rejects a repeated name within a culture but allows
	/// it across cultures.
	/// </summary>
	[HierarchyRoot]
    [Index("Name", "CultureName", Unique = true)]
    public class ValueRangeLocalization : DORSANEXLocalization<ValueRange>, ILocalizationData, IDisplaysText
    {
	    [Field]
	    [NotNullOrEmptyConstraint]
	    public string Name { get; set; }

	    public ValueRangeLocalization(Session session, CultureInfo culture, ValueRange target) : base(session, culture, target)
	    {
	    }

	    public string GetDisplayText()
	    {
		    return Name;
	    }
    }
}
