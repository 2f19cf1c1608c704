namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Статик для <see cref="IndicatorTreeViewModel"/>
/// </summary>
public class IndicatorTreeViewModelStatic : IndicatorTreeViewModel
{
  public IndicatorTreeViewModelStatic(Indicator indicator)
    : base(indicator)
  {
  }
}
