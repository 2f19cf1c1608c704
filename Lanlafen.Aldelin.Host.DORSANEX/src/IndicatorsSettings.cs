/*
 * Creates the two indicator settings under fixed Guids: a day count that defaults to 365 with a
 * lower bound of 0, and a folder that defaults to Indicators under the service folder and is
 * checked by the path rule.
 */
using System;
using System.IO;
using DORSANEX.Core.Configuration;
using DORSANEX.Core.Localization;
using DORSANEX.Core.Settings;
using DORSANEX.Core.Settings.Model;
using ILocalizationService = DORSANEX.Core.Localization.ILocalizationService;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public class IndicatorsSettings
  {
    public INumberSetting FileStoreDaysLimit { get; }
    public IStringSetting IndicatorLogFolder { get; }
   
    public IndicatorsSettings(ISettingsService settingsService,
      SettingValidationRuleFactory settingValidationRuleFactory,
      ILocalizationService<LocalizationResources> localizer,
      IServiceFolderProvider serviceFolderProvider)
    {
      // Translate is passed as a method group here, whereas the main settings class wraps it in an
      // explicit Func; the lower bound of 0 allows a day limit of 0.
      FileStoreDaysLimit = settingsService.GetOrCreateSetting(new Guid("EF9919CA-A48C-424D-BD28-177482457EDB"), (() => localizer.Translate("keepDays")), 365L).WithValidation(settingValidationRuleFactory.Integer(localizer.Translate).WithMinimalValue(0L));
      IndicatorLogFolder = settingsService.GetOrCreateSetting(new Guid("14C97E4E-BFA6-4AD1-9C5D-51A170E9774F"), (() => localizer.Translate("indicatorLogFolder")), Path.Combine(serviceFolderProvider.Folder, "Indicators")).WithValidation(settingValidationRuleFactory.Path);
    }
  }
}
