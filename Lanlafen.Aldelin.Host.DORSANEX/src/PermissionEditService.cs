/*
 * Applies edits to four kinds of permission. Text, numeric and logical edits share the private
 * EditPermission helper, which loads the permission's thin model by id, looks up its validation
 * through the security wrapper, and passes the PID and validation to a lambda that calls the
 * matching TryEdit overload. Subject-permission edits take a separate path: they load the entity
 * directly, grant the added subjects and revoke the removed ones through the security service.
 */
using System;
using System.Linq;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class PermissionEditService : IPermissionEditService
    {
        private readonly ISecurityWrapper securityWrapper;
        private readonly IPermissionService permissionService;
        private readonly ISecurityService securityService;

        public PermissionEditService(ISecurityWrapper securityWrapper, IPermissionService permissionService, ISecurityService securityService)
        {
            this.securityWrapper = securityWrapper;
            this.permissionService = permissionService;
            this.securityService = securityService;
        }

        public string EditTextPermission(TextPermissionEditModel model)
        {
            // Starts empty so a caller can treat an empty result as success; TryEdit fills it
            // only on failure.
            var error = string.Empty;
            EditPermission(model.Id, (pid, validation) =>
            {
                // The closure writes into the enclosing error variable, so the failure message is
                // visible once EditPermission returns.
                if (!permissionService.TryEdit(model, pid, validation, out var failure)) error = failure;
            });
            return error;
        }

        public string EditNumericPermission(NumericPermissionEditModel model)
        {
            var error = string.Empty;
            EditPermission(model.Id, (pid, validation) =>
            {
                if (!permissionService.TryEdit(model, pid, validation, out var failure)) error = failure;
            });
            return error;
        }

        public string EditLogicalPermission(LogicalPermissionEditModel model)
        {
            var error = string.Empty;
            EditPermission(model.Id, (pid, validation) =>
            {
                if (!permissionService.TryEdit(model, pid, validation, out var failure)) error = failure;
            });
            return error;
        }

        public bool EditSubjectPermission(SubjectPermissionEditModel model)
        {
            var perm = Query.Single<SubjectPermission>(model.Id);
            // A null change set, or a null or empty Added or Removed list, skips that part. The
            // method returns true on every path that completes, so it reports no failure of its
            // own.
            if (model.ChangeItems != null)
            {
                if (model.ChangeItems.Added != null && model.ChangeItems.Added.Any())
                {
                    // All added subjects are resolved first and granted in one call. Removals are
                    // revoked one at a time by permission PID and subject SID.
                    securityService.Grant(perm, model.ChangeItems.Added.Select(s => Query.Single<Security.Subject>(s)).ToArray());
                }

                if (model.ChangeItems.Removed != null && model.ChangeItems.Removed.Any())
                {
                    foreach (long sid in model.ChangeItems.Removed)
                    {
                        securityService.Revoke(perm.PID, Query.Single<Security.Subject>(sid).SID);
                    }
                }
            }

            return true;
        }

        private void EditPermission(long id, Action<string, global::DORSANEX.Core.Settings.ISettingValidation> edit)
        {
            var permModel = permissionService.Get<PermissionThinModel>(id);
            // With no permission context, the null-conditional yields null, and the edit lambda
            // receives a null validation instead of this line throwing.
            var validation = securityWrapper.GetPermissionContext(permModel.PID)?.Validation;
            edit(permModel.PID, validation);
        }
    }
}
