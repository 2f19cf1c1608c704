/*
 * Data initializer whose OnInitialize looks up the DORSANEX permission group and the
 * ManageReferenceBooks permission. When both exist, it passes the IDs of the subjects holding
 * ManageReferenceBooks to the security service, together with the ManageWorkCenterGroups
 * permission settings and the DORSANEX group context. OnStart does nothing, so all the work
 * happens during initialization.
 */
using System.Linq;
using DORSANEX.Core.Localization;
using Microsoft.Extensions.Logging;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    [DataInitializer("ManageWorkCenterGroupsPermission")]
    public class ManageWorkCenterGroupsPermissionInitializer : IDataInitializer
    {
        private readonly ISecurityService _securityService;
        private readonly ISecurityWrapper _securityWrapper;
        private readonly ILocalizationService<InitializerResources> _localizer;

        private void InitializeData()
        {
            var dorsanexGroupGuid = new System.Guid(DORSANEXPermissionGroup.DORSANEX);
            // SingleOrDefault returns null when no group has this Guid and throws when more than
            // one does; the same holds for the permission lookup below.
            var dorsanexGroup = Query.All<Aldelin.Host.Security.PermissionGroup>().SingleOrDefault(g => g.InnerGuid == dorsanexGroupGuid);

            var permission = Query.All<SubjectPermission>().SingleOrDefault(permission => permission.PID == DORSANEXPermission.ManageReferenceBooks);

            // Skips silently when the DORSANEX group or the source permission does not exist yet.
            if (dorsanexGroup != null && permission != null)
            {
                // The caption is passed as a lambda, so the localized ManageWorkCenterGroups text
                // is produced only if the security service invokes it.
                var permissionSettings = new SecurityServiceSettingsContext(DORSANEXPermission.ManageWorkCenterGroups, () => $"{_localizer.Translate("ManageWorkCenterGroups")}");
                var groupContext = new SecurityServiceGroupContext(dorsanexGroupGuid.ToString(), () => "DORSANEX", _securityWrapper);

                // These are the SIDs of every subject that currently holds ManageReferenceBooks.
                // An empty array is still passed on, because nothing checks its length.
                var subjects = permission.Subjects.Select(subject => subject.SID).ToArray();
                _securityService.EnsureSubjectPermission(permissionSettings, groupContext, subjects);
            }
        }

        public void OnInitialize() => InitializeData();

        public void OnStart()
        {
        }

        public ManageWorkCenterGroupsPermissionInitializer(ISecurityService securityService, ISecurityWrapper securityWrapper, ILocalizationService<InitializerResources> localizer)
        {
            _securityService = securityService;
            _securityWrapper = securityWrapper;
            _localizer = localizer;
        }
    }
}
