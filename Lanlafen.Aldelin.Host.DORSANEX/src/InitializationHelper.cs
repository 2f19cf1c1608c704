using System.Linq.Expressions;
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

    /// <summary>
    /// The seed data's form of <see cref="SetLanguageValuesToEntity{T}"/>: the field is named by a
    /// member expression (x =&gt; x.Name); returns the entity, so it chains after a constructor.
    /// </summary>
    public static T SetLocalizableField<T>(this T entity, Expression<Func<T, string>> field, LanguageValuesModel values)
    {
      SetLanguageValuesToEntity(entity, ((MemberExpression)field.Body).Member.Name, values);
      return entity;
    }
  }
}
