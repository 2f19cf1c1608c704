/*
 * Exposes localization settings over HTTP under the api/Localization route. Each of the four
 * actions passes its input straight to the injected ILocalizationSettingsService and returns the
 * service's result unchanged, so all lookup and filtering logic sits in that service.
 */
using DORSANEX.Core;
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.Grid;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Options;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Security;
using DORSANEX.Core.Localization;
using DORSANEX.Core.DO;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    [Route("api/[controller]")]
    public class LocalizationController : Controller
    {
        private readonly ILocalizationSettingsService localizationSettingsService;

        [HttpGet("getPreferences")]
        public Preferences GetPreferences()
        {
            return localizationSettingsService.GetPreferences();
        }

        [HttpGet("getSupportedLanguages")]
        public LocaleInfo[] GetSupportedLanguages()
        {
            return localizationSettingsService.GetSupportedLanguages();
        }

        [HttpPost("getDotNetLocale")]
        public LocaleInfo GetDotNetLocale([FromBody] string localeId)
        {
            return localizationSettingsService.GetDotNetLocale(localeId);
        }

        [HttpPost("getDotNetSupportedLocalesGrid")]
        public GridRequestResult<LocaleInfo> GetDotNetSupportedLocalesGrid([FromBody] GridRequestOptions gridOptions)
        {
            return localizationSettingsService.GetDotNetSupportedLocalesGrid(gridOptions);
        }

        /// <summary>
        /// The service is supplied by dependency injection.
        /// </summary>
        public LocalizationController(ILocalizationSettingsService localizationSettingsService)
        {
            this.localizationSettingsService = localizationSettingsService;
        }
    }
}
