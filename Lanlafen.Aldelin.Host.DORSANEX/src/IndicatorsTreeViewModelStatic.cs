/*
 * Lists the indicators of an equipment or of an equipment module as child nodes sorted by display
 * text; the two constructors differ only in where the indicators come from.
 */
using System.Linq;
using DORSANEX.Core.Localization;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class IndicatorsTreeViewModelStatic : IndicatorsTreeViewModel
{
  public IndicatorsTreeViewModelStatic(Equipment equipment, ILocalizationService localizer)
    : base(equipment, localizer)
  {
    EntitySet<Indicator> indiсators = equipment.Indicators;
    Items = indiсators.Select(ei => new IndicatorTreeViewModelStatic(ei)).ToArray().OrderBy(ei => ei.Text);
  }

  public IndicatorsTreeViewModelStatic(IEquipmentModuleBase equipmentModuleBase, ILocalizationService localizer)
    : base(equipmentModuleBase, localizer)
  {
    // Same build as the equipment constructor, applied to the module's indicators.
    var indiсators = equipmentModuleBase.Indicators;
    Items = indiсators.Select(ei => new IndicatorTreeViewModelStatic(ei)).ToArray().OrderBy(ei => ei.Text); ;
  }
}
