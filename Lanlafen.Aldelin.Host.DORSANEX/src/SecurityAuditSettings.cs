/*
 * Registers the persisted settings that govern security audit records: a flag to save them, and a
 * nested group describing a RabbitMQ queue to publish them to. The outer constructor creates the
 * save flag, then builds the nested group with the same settings service, validation factory and
 * localizer. Each setting is fetched or created under its own fixed GUID, with a translating
 * lambda for its label and a default value.
 */
using System;
using DORSANEX.Core.Localization;
using DORSANEX.Core.Settings;
using DORSANEX.Core.Settings.Model;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class SecurityAuditSettings : IAuditSettings
{
    public IBooleanSetting Save { get; }

    public IRabbitMqAuditSettings RabbitQueueSettings { get; }

    public SecurityAuditSettings(ISettingsService settingsService, SettingValidationRuleFactory settingValidationRuleFactory,
      ILocalizationService localizer)
    {
      // Defaults to false, so security audit records are not saved until the setting is turned on.
      Save = settingsService.GetOrCreateSetting(new Guid("315E254E-0FA4-4FCF-9C50-832E5CBAD696"), () => localizer.Translate("saveSecurityAudit"), false);
      RabbitQueueSettings = new SecurityAuditRabbitMqSettings(settingsService, settingValidationRuleFactory, localizer);
    }

    public class SecurityAuditRabbitMqSettings : IRabbitMqAuditSettings
    {
      public IBooleanSetting IsEnabled { get; }

      public IStringSetting HostName { get; }

      public IStringSetting UserName { get; }

      public IPasswordSetting Password { get; }

      public IStringSetting QueueName { get; }

      public SecurityAuditRabbitMqSettings(ISettingsService settingsService, SettingValidationRuleFactory settingValidationRuleFactory,
        ILocalizationService localizer)
      {
        // IsEnabled is assigned first because the four settings below pass it as an argument;
        // assigned later, they would receive null.
        IsEnabled = settingsService.GetOrCreateSetting(new Guid("77A397AF-800B-4008-841D-82664997EE9A"), () => localizer.Translate("isEnabled"), false);
        HostName = settingsService.GetOrCreateSetting(new Guid("6330CD24-362F-4D0D-AE4D-D5A371CA3905"), () => localizer.Translate("hostNameLabel"), "localhost", IsEnabled)
          .WithValidation(settingValidationRuleFactory.HostWithPort);
        UserName = settingsService.GetOrCreateSetting(new Guid("B3B49C6A-F7E3-4D8E-90B9-F86C4C10B91B"), () => localizer.Translate("userName"), "guest", IsEnabled);
        // The password goes through GetOrCreatePasswordSetting rather than the plain string call
        // its neighbours use.
        Password = settingsService.GetOrCreatePasswordSetting(new Guid("E328FA69-64F3-4E7C-B7CE-49EBA2643E9F"), () => localizer.Translate("password"), "guest", IsEnabled);
        QueueName = settingsService.GetOrCreateSetting(new Guid("EB86DEA7-D82E-48C6-9743-7B00C409A28A"), () => localizer.Translate("queueName"), "SecurityAudit", IsEnabled);
      }
    }
}
