namespace Lanlafen.Aldelin.Host.DORSANEX.PredefinedData;

/// <summary>
/// Class with predefined models for inserting into the DB.
/// </summary>
internal static class PredefinedShiftTypes
{
  /// <summary>
  /// Predefined non-working shift type guid.
  /// </summary>
  internal static readonly Guid NonWorkingShiftGuid = new ("C9E800BD-D46F-4529-9854-825C294B4E64");

  /// <summary>
  /// Predefined first shift type guid.
  /// </summary>
  internal static readonly Guid FirstShiftGuid = new ("DE9A873A-2E2B-4184-997E-5B7F9B5984B7");

  /// <summary>
  /// Predefined second shift type guid.
  /// </summary>
  internal static readonly Guid SecondShiftGuid = new ("C8CD455E-D1A3-4DB4-B1B2-9ABA2B953022");

  /// <summary>
  /// Predefined third shift type guid.
  /// </summary>
  internal static readonly Guid ThirdShiftGuid = new ("C1FB77D2-93B1-4783-A27D-BA0CC7D61828");

  /// <summary>
  /// List of predefined shift models.
  /// </summary>
  internal static IReadOnlyList<ShiftTypeModel> PredefinedModels { get; } = new List<ShiftTypeModel>
    {
      new ()
      {
        // These fixed Guids identify the seeded rows, so changing one would make seeding treat it
        // as a new shift type, and intervals that link by ShiftGuid would lose their target. Only
        // the non-working entry has IsDefault set, making it the single default shift. Each name
        // passes its three language strings in the same order for every entry, so a new entry must
        // keep that order.
        Guid = NonWorkingShiftGuid,
        Name = new LanguageValuesModel ("Нерабочее время", "Nonworking hours", "Çalışma saati dışı"),
        Color = "#808080",
        IsDefault = true,
        IsWorkingTime = false
      },
      new ()
      {
        Guid = FirstShiftGuid,
        Name = new LanguageValuesModel ("Первая смена", "First shift",  "Birinci vardiya"),
        Color = "#00FF00",
        IsDefault = false,
        IsWorkingTime = true
      },
      new ()
      {
        Guid = SecondShiftGuid,
        Name = new LanguageValuesModel ("Вторая смена", "Second shift",  "İkinci vardiya"),
        Color = "#00FFFF",
        IsDefault = false,
        IsWorkingTime = true
      },
      new ()
      {
        Guid = ThirdShiftGuid,
        Name = new LanguageValuesModel ("Третья смена", "Third shift", "Üçüncü vardiya"),
        Color = "#0000FF",
        IsDefault = false,
        IsWorkingTime = true
      }
    };
}
