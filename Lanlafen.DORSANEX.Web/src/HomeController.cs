using DORSANEX.Core.Localization;
using Microsoft.AspNetCore.Mvc;
using Lanlafen.Aldelin.Host.Base;
using SystemStatus = Lanlafen.Aldelin.Host.Base.SystemStatus;

namespace Lanlafen.DORSANEX.Web
{
  /// <summary>
  /// The status page DORSANEXWallMiddleware sends page requests to while the host starts or is in
  /// error.
  /// </summary>
  public class HomeController : Controller
  {
    private readonly ISystemStatusProvider statusProvider;
    private readonly ILocalizationService<HomeControllerResources> localizer;

    public HomeController(ISystemStatusProvider statusProvider, ILocalizationService<HomeControllerResources> localizer)
    {
      this.statusProvider = statusProvider;
      this.localizer = localizer;
    }

    public IActionResult Info()
    {
      var status = statusProvider.SystemStatus;
      var model = new CurrentStatusModel {
        SystemStatus = status,
        SystemStatusString = localizer.Translate(status switch {
          SystemStatus.Running => HomeControllerResources.SystemStatus_Running,
          SystemStatus.Error => HomeControllerResources.SystemStatus_StartupError,
          _ => HomeControllerResources.SystemStatus_Starting
        }),
        SystemStatusDetailString = status == SystemStatus.Error
          ? localizer.Translate(HomeControllerResources.NextRetryAfter0Seconds, statusProvider.SecondsUntilRetry)
          : null,
        StartupException = statusProvider.StartupException?.ToString()
      };
      return View(model);
    }
  }
}
