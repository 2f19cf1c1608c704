/*
 * Keeps a per-async-flow chain of active cultures: constructing a scope makes it current and links
 * it to the previous one, and Dispose restores the previous one.
 */
using System.Globalization;

namespace DORSANEX.Core.Localization;

public class LocalizationScope : IDisposable
{
    private readonly LocalizationScope outerScope;
    private readonly int id;
    private readonly Lazy<LocalizationContext> lazyContext;
    private static readonly AsyncLocal<LocalizationScope> CurrentScope = new();
    private volatile static int idSeed = 0;

    public static LocalizationScope Current => CurrentScope.Value;
    public LocalizationContext Context => lazyContext.Value;

    public LocalizationScope(Func<CultureInfo> cultureProvider)
    {
        outerScope = CurrentScope.Value;
        CurrentScope.Value = this;
        // The culture provider runs only when Context is first read.
        lazyContext = new Lazy<LocalizationContext>(() => new LocalizationContext(cultureProvider()));
        id = idSeed++;
    }

    public LocalizationScope(CultureInfo culture) : this (() => culture)
    {}

    public void Dispose()
    {
        // Inner scopes still current are popped first; if this scope is then not current, for
        // example because it was already disposed, disposing throws.
        while (IsInnerScope(CurrentScope.Value))
            InnerDispose();
        if (CurrentScope.Value == this)
            InnerDispose();
        else
            throw new InvalidOperationException("Invalid scope disposing");
    }

    private void InnerDispose() => CurrentScope.Value = CurrentScope.Value.outerScope;
    /// <summary>
    /// True when the given scope is nested anywhere inside this one.
    /// </summary>
    private bool IsInnerScope(LocalizationScope currentScopeValue)
    {
        while (currentScopeValue is not null)
        {
            if (currentScopeValue.outerScope == this)
                return true;
            currentScopeValue = currentScopeValue.outerScope;
        }
        return false;
    }
    public override string ToString() => $"Localization #{id}\t{Context}";
}
