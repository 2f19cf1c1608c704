/*
 * For a text-permission edit, replaces the recorded arguments with the permission id alone when
 * the edited permission's PID is SystemPermission.ActiveDirectoryPassword. Other paths, a missing
 * model argument or another model type pass through untouched. This override never vetoes a record
 * and does not run the base class checks.
 */
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    internal class PermissionEditHideArgumentsAuditAction : HideArgumentsAuditAction
    {
        internal readonly string path = "/api/Permission/TextPermission/edit";

        private readonly IPermissionService permissionService;
        private readonly ISystemSessionExecutor systemSessionExecutor;

        public PermissionEditHideArgumentsAuditAction(IPermissionService permissionService, ISystemSessionExecutor systemSessionExecutor)
        {
            this.permissionService = permissionService;
            this.systemSessionExecutor = systemSessionExecutor;
        }

        public override bool Apply(AuditActionContext context, AuditActionModel resultModel)
        {
            if (!string.Equals(context.Path, path, System.StringComparison.OrdinalIgnoreCase) ||
                !context.ActionArguments.TryGetValue("model", out object requestModel) || requestModel is not TextPermissionEditModel model)
            {
                return true;
            }

            PermissionThinModel permission = null;

            // The permission is read through the system session executor without a transaction; a
            // null result leaves the arguments as they are.
            systemSessionExecutor.Execute(() =>
            {
                permission = permissionService.Get<PermissionThinModel>(model.Id);
            }, TransactionMode.NonTransactional);

            if(permission == null || permission.PID != SystemPermission.ActiveDirectoryPassword)
            {
                return true;
            }

            // Setting the flag makes HideArgumentsAuditAction skip this request. The model in the
            // shared arguments becomes one holding only Id, and GetArguments then serializes that.
            context.SkipArgumentsAction = true;
            context.ActionArguments["model"] = new TextPermissionEditModel { Id = model.Id };

            resultModel.ActionArguments = GetArguments(context);

            return true;
        }
    }
}
