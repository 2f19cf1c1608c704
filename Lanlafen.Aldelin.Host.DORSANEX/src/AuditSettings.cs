/*
 * Groups three audit-related settings sections (user actions, user sessions and security audit)
 * and builds each of them in the constructor from the same settings service, validation rule
 * factory and localizer.
 */
using DORSANEX.Core.Localization;
using DORSANEX.Core.Settings;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class AuditSettings
    {
        public IAuditSettings UserActions { get; }
        /// <summary>
        /// Exposed as the concrete UserSessionSettings, while the other two sections are exposed
        /// only through IAuditSettings.
        /// </summary>
        public UserSessionSettings UserSessions { get; }
        public IAuditSettings SecurityAudit { get; }
        
        public AuditSettings(
            ISettingsService settingsService,
            SettingValidationRuleFactory settingValidationRuleFactory, 
            ILocalizationService<LocalizationResources> localizer)
        {
            UserActions = new UserActionsSettings(settingsService, settingValidationRuleFactory, localizer);
            UserSessions = new UserSessionSettings(settingsService, settingValidationRuleFactory, localizer);
            SecurityAudit = new SecurityAuditSettings(settingsService, settingValidationRuleFactory, localizer);
        }
    }
}
