/*
 * Opens a Scope over a HostUpgradeContext and, for the same lifetime, a LocalizationScope set to
 * the system culture. Disposing closes the base scope first, then the localization scope.
 */
using DORSANEX.Core.Localization;
using Lanlafen.Core;

namespace Lanlafen.Aldelin.Host.Base
{
  public class HostUpgradeScope : Scope<HostUpgradeContext>
  {
    public static new HostUpgradeContext CurrentUpgradeContext {
      get { return Scope<HostUpgradeContext>.CurrentContext; }
    }
    
    private readonly LocalizationScope localizationScope;

    public HostUpgradeScope(HostUpgradeContext context) : base(context)
    {
      localizationScope = new LocalizationScope(LocalizationManager.SystemCulture);
    }

    protected override void Dispose(bool disposing)
    {
      base.Dispose(disposing);
      if(disposing) {
        localizationScope?.Dispose();
      }
    }
  }
}
