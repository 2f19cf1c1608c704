/*
 * Holds one culture's name for an Indicator, tied to that indicator and culture through the base
 * constructor. GetDisplayText returns this name as the display text.
 */
using System.Globalization;
using System.Linq.Expressions;
using Lanlafen.Orm;
using Lanlafen.Orm.Validation;
using Lanlafen.Aldelin.Host.Base;
#nullable enable
namespace Lanlafen.Aldelin.Host.DORSANEX;
using Lanlafen.DORSANEX.Host.Localization;

[HierarchyRoot]
public class IndicatorLocalization : DORSANEXLocalization<Indicator>, ILocalizationData, IDisplaysText
{
    [Field, NotNullOrEmptyConstraint]
    public string Name { get; set; }

    public IndicatorLocalization(Session session, CultureInfo culture, Indicator target) : base(session, culture, target)
    {
    }

    public string GetDisplayText()
    {
        return Name;
    }
}
