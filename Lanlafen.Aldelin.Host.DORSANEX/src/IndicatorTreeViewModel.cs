/*
 * Leaf node for one indicator, whose identifier is the indicator id as text and whose HasItems is
 * set to false.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;

public class IndicatorTreeViewModel : BaseEnterpriseTreeViewModel
{
    public long IndicatorId { get; set; }

    public bool HasItems { get; set; }

    // Constructors
    public IndicatorTreeViewModel(Indicator indicator)
        : base(indicator.Id.ToString(), indicator.Name, ElementTypesOfEnterprise.Indicator)
    {
        IndicatorId = indicator.Id;
        HasItems = false;
    }
}
