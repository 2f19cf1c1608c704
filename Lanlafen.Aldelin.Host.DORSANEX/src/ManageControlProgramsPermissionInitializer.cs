using System.Linq;
using DORSANEX.Core.Localization;
using Microsoft.Extensions.Logging;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Grants the control-program management permission to every subject that already holds the
    /// existing permission it is modelled on, under the DORSANEX group.
    /// </summary>
    [DataInitializer("ManageControlProgramsPermission")]
    public class ManageControlProgramsPermissionInitializer : IDataInitializer
    {
        private readonly ISecurityService _securityService;
        private readonly ISecurityWrapper _securityWrapper;
        private readonly ILocalizationService<InitializerResources> _localizer;

        private void InitializeData()
        {
            var dorsanexGroupGuid = new System.Guid(DORSANEXPermissionGroup.DORSANEX);
            var dorsanexGroup = Query.All<Aldelin.Host.Security.PermissionGroup>().SingleOrDefault(g => g.InnerGuid == dorsanexGroupGuid);

            var permission = Query.All<SubjectPermission>().SingleOrDefault(permission => permission.PID == DORSANEXPermission.ManageReferenceBooks);

            // Does nothing when either the DORSANEX group or the source permission is absent, so a
            // fresh database without them gets no new permission and no error.
            if (dorsanexGroup != null && permission != null)
            {
                var permissionSettings = new SecurityServiceSettingsContext(DORSANEXPermission.ManageControlPrograms, () => $"{_localizer.Translate("ManageControlPrograms")}");
                var groupContext = new SecurityServiceGroupContext(dorsanexGroupGuid.ToString(), () => "DORSANEX", _securityWrapper);

                // SingleOrDefault throws if more than one group or permission matches its
                // identifier.
                var subjects = permission.Subjects.Select(subject => subject.SID).ToArray();
                _securityService.EnsureSubjectPermission(permissionSettings, groupContext, subjects);
            }
        }

        public void OnInitialize() => InitializeData();

        public void OnStart()
        {
        }

        public ManageControlProgramsPermissionInitializer(ISecurityService securityService, ISecurityWrapper securityWrapper, ILocalizationService<InitializerResources> localizer)
        {
            _securityService = securityService;
            _securityWrapper = securityWrapper;
            _localizer = localizer;
        }
    }
}
