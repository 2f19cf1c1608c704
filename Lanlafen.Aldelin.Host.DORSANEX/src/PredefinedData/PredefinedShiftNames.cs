/*
 * Fixes three shift Guids and pairs each with a hex colour and a two-language name. Schedule
 * templates refer to these entries by Guid.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX.PredefinedData;

public static class PredefinedShiftNames
{
  /// <summary>
  /// Static initializers run in textual order, so these fields must stay above PredefinedModels or
  /// the list would read them before they are set.
  /// </summary>
  public static readonly Guid FirstShiftGuid = Guid.Parse("DE9A873A-2E2B-4184-997E-5B7F9B5984B7");
  public static readonly Guid SecondShiftGuid = Guid.Parse("C8CD455E-D1A3-4DB4-B1B2-9ABA2B953022");
  public static readonly Guid ThirdShiftGuid = Guid.Parse("C1FB77D2-93B1-4783-A27D-BA0CC7D61828");

  public static IReadOnlyList<ShiftNameModel> PredefinedModels { get; } = [
    new(FirstShiftGuid, "#FFE082", new LanguageValuesModel("Первая смена", "First shift")),
    new(SecondShiftGuid, "#90CAF9", new LanguageValuesModel("Вторая смена", "Second shift")),
    new(ThirdShiftGuid, "#B39DDB", new LanguageValuesModel("Третья смена", "Third shift"))
  ];
}
