/*
 * Registers the persisted settings that govern user session records: a flag to save them, and a
 * nested group describing a RabbitMQ queue to publish them to. The outer constructor creates the
 * save flag, then passes the same settings service, validation factory and localizer on to the
 * nested group. Each setting is fetched or created under its own fixed GUID, with a translating
 * lambda for its label and a default value.
 */
using System;
using DORSANEX.Core.Localization;
using DORSANEX.Core.Settings;
using DORSANEX.Core.Settings.Model;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class UserSessionSettings : IAuditSettings
{
    public IBooleanSetting Save { get; }

    public IRabbitMqAuditSettings RabbitQueueSettings { get; }

    public UserSessionSettings(ISettingsService settingsService, SettingValidationRuleFactory settingValidationRuleFactory,
      ILocalizationService localizer)
    {
      // Defaults to false, so user sessions are not saved until the setting is turned on.
      Save = settingsService.GetOrCreateSetting(new Guid("C4099146-5C06-4AF4-B80E-F9F1E2C0A23C"), () => localizer.Translate("saveUserSessions"), false);
      RabbitQueueSettings = new UserSessionRabbitMqSettings(settingsService, settingValidationRuleFactory, localizer);
    }

    public class UserSessionRabbitMqSettings : IRabbitMqAuditSettings
    {
      public IBooleanSetting IsEnabled { get; }

      public IStringSetting HostName { get; }

      public IStringSetting UserName { get; }

      public IPasswordSetting Password { get; }

      public IStringSetting QueueName { get; }

      public UserSessionRabbitMqSettings(ISettingsService settingsService, SettingValidationRuleFactory settingValidationRuleFactory,
        ILocalizationService localizer)
      {
        // Assigned first because HostName, UserName, Password and QueueName all take IsEnabled as
        // an argument and would otherwise receive null.
        IsEnabled = settingsService.GetOrCreateSetting(new Guid("EFB3B1F4-7FDC-423A-9FA8-84FF8BCA52C4"), () => localizer.Translate("isEnabled"), false);
        // HostWithPort validation applies to the host, whose default is "localhost".
        HostName = settingsService.GetOrCreateSetting(new Guid("86534396-0A4A-40ED-8B3A-A20805257CA8"), () => localizer.Translate("hostNameLabel"), "localhost", IsEnabled)
          .WithValidation(settingValidationRuleFactory.HostWithPort);
        UserName = settingsService.GetOrCreateSetting(new Guid("F64C2375-9022-4EC6-B97F-A9788EDCA45B"), () => localizer.Translate("userName"), "guest", IsEnabled);
        Password = settingsService.GetOrCreatePasswordSetting(new Guid("2E59C67E-13B8-434F-ABA3-6C6E0A897FDA"), () => localizer.Translate("password"), "guest", IsEnabled);
        // The queue name defaults to "UserSessionRecords", not to the class name.
        QueueName = settingsService.GetOrCreateSetting(new Guid("CB2E5E58-8ACA-46A5-BFD6-7898F1630998"), () => localizer.Translate("queueName"), "UserSessionRecords", IsEnabled);
      }
    }
}
