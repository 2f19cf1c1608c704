using System;
using System.Reflection;
using System.Runtime.Serialization;
using DORSANEX.Core.Settings;
using DORSANEX.Core.Settings.Model;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Settings keyed by a <see cref="SettingsEnum"/> member: the member's EnumMember value is the
    /// setting's Guid, so the stored record is the same as for that Guid.
    /// </summary>
    public static class SettingsServiceExtensions
    {
        public static Guid GetSid(this SettingsEnum setting)
        {
            var member = typeof(SettingsEnum).GetField(setting.ToString())?.GetCustomAttribute<EnumMemberAttribute>();
            if (member?.Value == null)
                throw new ArgumentOutOfRangeException(nameof(setting), setting, null);
            return Guid.Parse(member.Value);
        }

        public static IBooleanSetting GetOrCreateSetting(
            this ISettingsService settingsService,
            SettingsEnum sid,
            Func<string> getName,
            bool value,
            IBooleanSetting dependsOn = null,
            Func<string> getDescription = null)
        {
            return settingsService.GetOrCreateSetting(sid.GetSid(), getName, value, dependsOn, getDescription);
        }

        public static IEnumSetting<T> GetOrCreateSetting<T>(
            this ISettingsService settingsService,
            SettingsEnum sid,
            Func<string> getName,
            T value,
            IBooleanSetting dependsOn = null,
            Func<string> getDescription = null) where T : Enum
        {
            return settingsService.GetOrCreateSetting(sid.GetSid(), getName, value, dependsOn, getDescription);
        }
    }
}
