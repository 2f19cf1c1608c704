using DORSANEX.Core.Localization;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  /// <summary>
  /// Fills the per-culture values of an entity's localizable field (seed data and imports).
  /// </summary>
  public static class InitializationHelper
  {
    /// <summary>
    /// Sets the property in each supported culture that has a text in <paramref name="values"/>;
    /// a culture without one keeps what it had.
    /// </summary>
    public static void SetLanguageValuesToEntity<T>(T entity, string propertyName, LanguageValuesModel values)
    {
      var property = entity.GetType().GetProperty(propertyName)
        ?? throw new ArgumentException($"Type '{entity.GetType().Name}' has no property '{propertyName}'", nameof(propertyName));

      foreach (var culture in LocalizationManager.SupportedCultures)
      {
        if (!values.TryGetLocalizedValue(culture, out var value))
          continue;

        using var localizationScope = new LocalizationScope(culture);
        property.SetValue(entity, value);
      }
    }
  }
}
