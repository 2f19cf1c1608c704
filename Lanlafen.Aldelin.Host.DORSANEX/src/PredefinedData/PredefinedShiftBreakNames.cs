/*
 * Fixes two break Guids and pairs each with a hex colour and a localization key.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX.PredefinedData;

public static class PredefinedShiftBreakNames
{
  /// <summary>
  /// Static fields initialize in textual order, so these Guids must stay above the list that reads
  /// them.
  /// </summary>
  public static readonly Guid FirstBreakGuid = Guid.Parse("6DC98915-072A-499B-B23A-470D758BE433");
  public static readonly Guid SecondBreakGuid = Guid.Parse("0410E3FC-51E1-4CC9-BE9C-96CA321EC5BD");

  public static IReadOnlyList<ShiftBreakNameModel> PredefinedShiftBreakModels { get; } = [
    new(FirstBreakGuid, "#C8E6C9", "shiftBreakNameLunch"),
    new(SecondBreakGuid, "#F8BBD0", "shiftBreakNameBreak")
  ];
}
