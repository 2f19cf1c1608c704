/*
 * Holds the culture of one LocalizationScope; Current reads the innermost active scope and throws
 * when none is active.
 */
using System.Globalization;

namespace DORSANEX.Core.Localization;

public class LocalizationContext(CultureInfo culture)
{
    public CultureInfo Culture { get; private set; } = culture ?? throw new ArgumentNullException(nameof(culture));
    public string CultureName { get ; private set; } = culture.Name;
    /// <summary>
    /// Reading Context here runs the scope's culture provider on first access.
    /// </summary>
    public static LocalizationContext Current => LocalizationScope.Current is LocalizationScope scope
        ? scope.Context
        : throw new InvalidOperationException("Localization scope not found");

    public override string ToString() => $"{Culture}";
}
