/*
 * Turns one request's audit context into stored records. It asks IAuditPrepareActionService for
 * the prepared record and stops if an action vetoed it. Otherwise it registers a user-action entry
 * and, for a login or logout, a session entry as well.
 */
using Microsoft.Extensions.Logging;
using System;
using Lanlafen.Aldelin.Host.Security;
using AuditActionContext = Lanlafen.Aldelin.Host.Security.AuditActionContext;
using IAuditRegisterService = Lanlafen.Aldelin.Host.Security.IAuditRegisterService;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    internal class AuditRegisterService : IAuditRegisterService
    {
        private readonly ILogger<AuditRegisterService> logger;
        private readonly IAuditService auditService;
        private readonly IAuditPrepareActionService auditPrepareActionService;

        public AuditRegisterService(
            ILogger<AuditRegisterService> logger,
            IAuditService auditService,
            IAuditPrepareActionService auditPrepareActionService)
        {
            this.logger = logger ?? throw new ArgumentNullException(nameof(logger));
            this.auditService = auditService ?? throw new ArgumentNullException(nameof(auditService));
            this.auditPrepareActionService = auditPrepareActionService ?? throw new ArgumentNullException(nameof(auditPrepareActionService));
        }

        public void Register(AuditActionContext model)
        {
            AuditActionModel resultModel = auditPrepareActionService.PrepareModel(model);

            if (resultModel == null)
            {
                return;
            }

            try
            {
                // The user action is sent first, so if building or sending the session record
                // fails, the action entry stays registered.
                auditService.RegisterUserAction(auditPrepareActionService.GetUserActionModel(resultModel));

                if (resultModel.IsLoginOrLogout)
                {
                    auditService.RegisterUserSessionRecord(auditPrepareActionService.GetUserSessionRecordModel(resultModel));
                }
            }
            catch(Exception e)
            {
                // Exceptions from either registration end here as a warning and are not rethrown;
                // PrepareModel itself runs outside this try.
                logger.LogWarning(e, $"Failed to record user action('{model.UserId}', '{resultModel.ActionPath}', {model.ResultCode}).");
            }
        }
    }
}
