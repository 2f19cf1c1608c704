/*
 * Registers the persisted settings that govern user action records: a flag to save them, and a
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

public class UserActionsSettings : IAuditSettings
{
    public IBooleanSetting Save { get; }

    public IRabbitMqAuditSettings RabbitQueueSettings { get; }

    public UserActionsSettings(ISettingsService settingsService, SettingValidationRuleFactory settingValidationRuleFactory,
      ILocalizationService localizer)
    {
      // Defaults to false, so user actions are not saved until the setting is turned on.
      Save = settingsService.GetOrCreateSetting(new Guid("56B58B43-67A2-4CDC-A790-F546DD545A2B"), () => localizer.Translate("saveUserActions"), false);
      RabbitQueueSettings = new UserActionsRabbitMqSettings(settingsService, settingValidationRuleFactory, localizer);
    }

    public class UserActionsRabbitMqSettings : IRabbitMqAuditSettings
    {
      public IBooleanSetting IsEnabled { get; }

      public IStringSetting HostName { get; }

      public IStringSetting UserName { get; }

      public IPasswordSetting Password { get; }

      public IStringSetting QueueName { get; }

      public UserActionsRabbitMqSettings(ISettingsService settingsService, SettingValidationRuleFactory settingValidationRuleFactory,
        ILocalizationService localizer)
      {
        // Must be assigned before the settings below, which take IsEnabled as an argument and
        // would otherwise receive null.
        IsEnabled = settingsService.GetOrCreateSetting(new Guid("059F105A-5CC5-4530-B699-8F3CC34053EC"), () => localizer.Translate("isEnabled"), false);
        // The host must satisfy the HostWithPort rule and defaults to "localhost".
        HostName = settingsService.GetOrCreateSetting(new Guid("3A270D68-365A-4A20-9979-B122C7272CCF"), () => localizer.Translate("hostNameLabel"), "localhost", IsEnabled)
          .WithValidation(settingValidationRuleFactory.HostWithPort);
        UserName = settingsService.GetOrCreateSetting(new Guid("46EDE8D0-AFF1-495A-8D01-DD27E82A9B14"), () => localizer.Translate("userName"), "guest", IsEnabled);
        Password = settingsService.GetOrCreatePasswordSetting(new Guid("29BADB12-D892-4597-9589-678B19469472"), () => localizer.Translate("password"), "guest", IsEnabled);
        // The queue name defaults to "UserActions", matching this group's purpose.
        QueueName = settingsService.GetOrCreateSetting(new Guid("8850DE6D-7794-424D-B103-F63C4F288FB0"), () => localizer.Translate("queueName"), "UserActions", IsEnabled);
      }
    }
}
