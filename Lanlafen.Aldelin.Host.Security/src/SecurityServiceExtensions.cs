/*
 * Provides a fluent API for declaring permission groups and their settings. AddGroup builds a
 * group context bound to the wrapper. Each Add* extension wraps the permission id and name
 * delegate in a settings context and hands it to the group's wrapper straight away, then returns a
 * registration object. That object's Add* methods forward to the same group, so chained calls all
 * land in one group. WithValidation attaches only to the setting most recently added.
 */
using DORSANEX.Core.Settings;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.Security;

public static class SecurityServiceExtensions
{
    public static SecurityServiceGroupContext AddGroup(this ISecurityWrapper service, string guid, Func<string> groupName)
    {
        return new SecurityServiceGroupContext(guid, groupName, service);
    }

    public static ISecurityServiceFluentRegistration AddSettingsDefaultValue<T>(this SecurityServiceGroupContext group, string permissionId, Func<string> nameExtractor, T value)
    {
        var context = new SecurityServiceSettingsContext(permissionId, nameExtractor);
        // The wrapper is called before the fluent object is returned. Any validation later set
        // through WithValidation is therefore not yet on the context during this call.
        group.Service.RegisterDefaultSettings(context, group, value);

        return new SecurityServiceFluentRegistration(group, context);
    }

    public static ISecurityServiceFluentRegistration AddSettingsSecretValue(this SecurityServiceGroupContext group, string permissionId, Func<string> nameExtractor, string value)
    {
        var context = new SecurityServiceSettingsContext(permissionId, nameExtractor);
        group.Service.RegisterSecretPermission(context, group, value);

        return new SecurityServiceFluentRegistration(group, context);
    }

    public static ISecurityServiceFluentRegistration AddDefaultPermission(this SecurityServiceGroupContext group, string permissionId, Func<string> nameExtractor, params string[] sids)
    {
        var context = new SecurityServiceSettingsContext(permissionId, nameExtractor);
        group.Service.RegisterDefaultPermission(context, group, sids);

        return new SecurityServiceFluentRegistration(group, context);
    }

    /// <summary>
    /// Holds the group and the setting just added. Each Add* call returns a new instance bound to
    /// the newly added setting.
    /// </summary>
    private class SecurityServiceFluentRegistration : ISecurityServiceFluentRegistration
    {
        private readonly SecurityServiceGroupContext group;
        private readonly SecurityServiceSettingsContext context;

        public SecurityServiceFluentRegistration(SecurityServiceGroupContext group, SecurityServiceSettingsContext context)
        {
            this.group = group;
            this.context = context;
        }

        public ISecurityServiceFluentRegistration AddSettingsDefaultValue<T>(string permissionId, Func<string> nameExtractor, T value)
        {
            // Example: AddSettingsDefaultValue(a, ...).AddSettingsDefaultValue(b,
            // ...).WithValidation(v) puts v on b only, because the second call returns an instance
            // bound to b.
            return group.AddSettingsDefaultValue(permissionId, nameExtractor, value);
        }

        public ISecurityServiceFluentRegistration AddSettingsSecretValue(string permissionId, Func<string> nameExtractor, string value)
        {
            return group.AddSettingsSecretValue(permissionId, nameExtractor, value);
        }

        public ISecurityServiceFluentRegistration AddDefaultPermission(string permissionId, Func<string> nameExtractor, params string[] sids)
        {
            return group.AddDefaultPermission(permissionId, nameExtractor, sids);
        }

        public ISecurityServiceFluentRegistration WithValidation(ISettingValidation validation)
        {
            // Overwrites any earlier validation on this setting. The context object is shared with
            // the group, so the change is visible wherever the group holds it.
            context.Validation = validation;
            return this;
        }
    }
}
