/*
 * Builds the audit record for one request and maps it to the two shapes the audit service stores.
 * PrepareModel copies the request fields and stamps the provider's current time. It then passes
 * the record through every registered IAuditModelAction in enumeration order, and any action can
 * fill fields, change the shared context seen by later actions, or veto the record.
 * GetUserSessionRecordModel is meant for login and logout records and needs a session id in GUID
 * form.
 */
using DORSANEX.Audit.Common.Models;
using DORSANEX.Core.Services;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    internal class AuditPrepareActionService : IAuditPrepareActionService
    {
        private readonly IDateTimeOffsetProvider dateTimeOffsetProvider;
        private readonly IEnumerable<IAuditModelAction> actions;
        private readonly ILogger<AuditPrepareActionService> logger;

        public AuditPrepareActionService(
            IDateTimeOffsetProvider dateTimeOffsetProvider,
            IEnumerable<IAuditModelAction> actions,
            ILogger<AuditPrepareActionService> logger)
        {
            this.dateTimeOffsetProvider = dateTimeOffsetProvider ?? throw new ArgumentNullException(nameof(dateTimeOffsetProvider));
            this.actions = actions;
            this.logger = logger;
        }

        public AuditActionModel PrepareModel(AuditActionContext context)
        {
            AuditActionModel result = new AuditActionModel
            {
                ActionPath = context.Path,
                RemoteIpAddress = context.RemoteIpAddress,
                SessionId = context.SessionId,
                ResultCode = context.ResultCode,
                Date = dateTimeOffsetProvider.Now,
                UserId = context.UserId
            };

            // Every action sees the same context and result object, so a flag or argument set by
            // one is visible to the actions after it.
            foreach (var action in actions)
            {
                try
                {
                    if (!action.Apply(context, result))
                    {
                        // A false from any action drops the whole record: the remaining actions do
                        // not run, and Register treats the null as nothing to store.
                        return null;
                    }
                }
                catch (Exception e)
                {
                    // A throwing action is only logged; the loop moves on and the record is still
                    // returned.
                    logger.LogError(e, "Error applying action for AuditModel");
                }
            }

            return result;
        }

        public UserActionModel GetUserActionModel(AuditActionModel model)
        {
            return new UserActionModel
            {
                ActionName = model.ActionPath,
                Arguments = model.ActionArguments,
                Date = model.Date,
                ResultCode = model.ResultCode,
                UserId = model.UserId,
            };
        }

        public UserSessionRecordModel GetUserSessionRecordModel(AuditActionModel model)
        {
            if (model.SessionId == null)
            {
                // A non-null session id that is not a GUID still throws FormatException from
                // Guid.Parse below.
                throw new ArgumentException(nameof(model.SessionId));
            }

            UserSessionRecordModel result = new UserSessionRecordModel
            {
                UserId = model.UserId,
                SessionId = System.Guid.Parse(model.SessionId),
                Attributes = JsonConvert.SerializeObject(new
                {
                    IpAddress = model.RemoteIpAddress
                })
            };

            // Register calls this only for login or logout records, so the else branch covers
            // logout: a login opens the session with StartDate, and a logout closes it with
            // EndDate.
            if (model.IsLogin)
            {
                result.StartDate = model.Date;
            }
            else
            {
                result.EndDate = model.Date;
            }

            return result;
        }
    }
}
