/*
 * Defines three built-in value ranges: feedrate override, spindle load and axis load. Each has
 * bilingual names, a StandardName equal to its English name, limits Min 0 and Max 100, and a
 * colormap of hex RGB colour strings split by ascending boundary values. The list is created once
 * and shared by every reader of the internal property.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX.PredefinedData;

internal static class PredefinedValueRanges
{
  /// <summary>
  /// In every entry Colors has one more item than Boundaries, and the list capacities match those
  /// counts: 4 colours for boundaries 0, 99 and 100, and 5 colours for 0, 20, 80 and 100. The
  /// boundaries start at Min and end at Max. Spindle load and axis load have identical colormaps,
  /// including their first two equal colours, and differ only in names; each entry builds its own
  /// lists, so changing one leaves the others unchanged.
  /// </summary>
  internal static IReadOnlyList<ValueRangeModel> PredefinedModels { get; } = new List<ValueRangeModel> {
    new() { Name = new LanguageValuesModel(Ru: "Коррекция скорости подачи", En: "Feedrate override"), StandardName = "Feedrate override",
      Colormap   = new ValueRangeColormapModel() {
        Colors     = new List<string>(capacity: 4) { "#c80000", "#ff9696", "#009600", "#ffc800" },
        Boundaries = new List<ValueRangeColormapBoundaryModel>(capacity: 3) {
          new ValueRangeColormapBoundaryModel { Value = 0, Include   = ValueRangeColormapBoundaryModel.Includes.Left },
          new ValueRangeColormapBoundaryModel { Value = 99, Include  = ValueRangeColormapBoundaryModel.Includes.Left },
          new ValueRangeColormapBoundaryModel { Value = 100, Include = ValueRangeColormapBoundaryModel.Includes.Left }
        },
      },
      Min = 0, Max = 100
    },
    new() { Name = new LanguageValuesModel(Ru: "Нагрузка на шпиндель", En: "Spindle load"), StandardName = "Spindle load",
      Colormap   = new ValueRangeColormapModel() {
        Colors     = new List<string>(capacity: 5) { "#009600", "#009600", "#ffc800", "#ff9696", "#c80000" },
        Boundaries = new List<ValueRangeColormapBoundaryModel>(capacity: 4) {
          new ValueRangeColormapBoundaryModel { Value = 0, Include   = ValueRangeColormapBoundaryModel.Includes.Left },
          new ValueRangeColormapBoundaryModel { Value = 20, Include  = ValueRangeColormapBoundaryModel.Includes.Right },
          new ValueRangeColormapBoundaryModel { Value = 80, Include  = ValueRangeColormapBoundaryModel.Includes.Right },
          new ValueRangeColormapBoundaryModel { Value = 100, Include = ValueRangeColormapBoundaryModel.Includes.Left }
        },
      },
      Min = 0, Max = 100
    },
    new() { Name = new LanguageValuesModel(Ru: "Нагрузка на ось", En: "Axis load"), StandardName = "Axis load",
      Colormap   = new ValueRangeColormapModel() {
        Colors     = new List<string>(capacity: 5) { "#009600", "#009600", "#ffc800", "#ff9696", "#c80000" },
        Boundaries = new List<ValueRangeColormapBoundaryModel>(capacity: 4) {
          new ValueRangeColormapBoundaryModel { Value = 0, Include   = ValueRangeColormapBoundaryModel.Includes.Left },
          new ValueRangeColormapBoundaryModel { Value = 20, Include  = ValueRangeColormapBoundaryModel.Includes.Right },
          new ValueRangeColormapBoundaryModel { Value = 80, Include  = ValueRangeColormapBoundaryModel.Includes.Right },
          new ValueRangeColormapBoundaryModel { Value = 100, Include = ValueRangeColormapBoundaryModel.Includes.Left }
        },
      },
      Min = 0, Max = 100
    }
  };
}
