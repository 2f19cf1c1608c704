/*
 * Lets callers read settings by Guid and save edited values in a batch. Save validates every
 * submitted value before writing any of them and throws one WrongSettingValuesException that lists
 * each failing setting's name and message. Only when all values pass does it write each value
 * according to the setting's type.
 */
using System;
using System.Linq;
using DORSANEX.Core.Settings;
using DORSANEX.Core.Settings.Model;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public class HostSettingsService : IHostSettingsService
  {
    private readonly ISettingsService settingsService;

    public SimpleSetting[] Get(Guid[] sids) => settingsService.GetSimpleSettingsFromDatabase(sids).ToArray();

    public void Save(SettingEditModel[] models)
    {
      // Two models with the same SID make ToDictionary throw before validation starts.
      var settings = models.Select(dto => settingsService.GetSetting<Setting>(dto.SID)).ToDictionary(x => x.SID);

      var errors = models.Select(dto => new {dto, setting = settings[dto.SID]})
        .Select(a => new {a, error = a.setting.Validate(a.dto.Value)})
        .Where(a => !string.IsNullOrEmpty(a.error))
        .Select(a => (name: a.a.setting.Name, error: a.error))
        .ToArray();

      if (errors.Any())
        throw new WrongSettingValuesException(errors);

      foreach (var dto in models)
      {
        var setting = settings[dto.SID];
        var dependentDto = setting.DependsOn == null ? null : models.FirstOrDefault(c => c.SID == setting.DependsOn.SID);
        // Example: a string setting whose boolean parent is submitted as false in the same batch
        // is saved with its DefaultValue; if the parent is not in the batch, the submitted value
        // is used.
        var ignoreDefaultValue = dependentDto != null && setting.DependsOn is BooleanSetting && !(bool)dependentDto.Value; // Setting is disabled

        switch (setting)
        {
          case NumberSetting numberSetting:
            // Numbers ignore the parent flag and are parsed from the value's text as long.
            settingsService.SetValue(numberSetting, long.Parse(dto.Value.ToString()));
            break;
          case StringSetting stringSetting:
            settingsService.SetValue(stringSetting, ignoreDefaultValue ? (string) stringSetting.DefaultValue : (string) dto.Value);
            break;
          case BooleanSetting booleanSetting:
            settingsService.SetValue(booleanSetting, ignoreDefaultValue ? (bool) booleanSetting.DefaultValue : (bool) dto.Value);
            break;
          case PasswordSetting passwordSetting:
            // A disabled password is set to String.Empty rather than to a DefaultValue.
            settingsService.SetValue(passwordSetting, ignoreDefaultValue ? String.Empty : (string) dto.Value);
            break;
          case TimeSpanSetting timeSpanSetting:
            settingsService.SetValue(timeSpanSetting, ignoreDefaultValue ? (TimeSpan) timeSpanSetting.DefaultValue : TimeSpan.Parse((string) dto.Value));
            break;
          default:
            // Any remaining setting type goes through SetEnumValue with the raw object value.
            settingsService.SetEnumValue(setting, ignoreDefaultValue ? setting.DefaultValue : dto.Value);
            break;
        }
      }
    }
    
    public HostSettingsService(ISettingsService settingsService)
    {
      this.settingsService = settingsService;
    }
  }
}
