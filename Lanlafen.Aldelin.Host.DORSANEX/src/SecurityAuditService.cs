/*
 * Buffers security audit records and sends them when the current ORM session is disposed, stamping
 * each with whether its transaction committed. Log and LogLogin resolve the acting user, build a
 * record, append it to one shared buffer and subscribe three handlers to Session.Current. Commit
 * marks the buffer successful and rollback marks it failed; whichever runs first settles the
 * outcome. The disposing handler unsubscribes its set and calls Push, which registers every
 * buffered record and empties the list, while login records keep their own success value.
 */
using DORSANEX.Audit.Common;
using DORSANEX.Audit.Common.Models;
using DORSANEX.Audit.Entities;
using DORSANEX.Core.Microservice;
using DORSANEX.Core.Security;
using DORSANEX.Core.Services;
using DORSANEX.Messenger.Client;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using Lanlafen.Aldelin.Host.Security;
using IAuditRegisterService = Lanlafen.Aldelin.Host.Security.IAuditRegisterService;
using AuditActionContext = Lanlafen.Aldelin.Host.Security.AuditActionContext;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    internal class SecurityAuditService : ISecurityAuditService, IDisposable
    {
        /// <summary>
        /// A list of pending records plus the outcome they share; once IsCompleted is set, later
        /// commit or rollback events no longer change IsSuccess.
        /// </summary>
        private class SecurityAuditServiceItem : List<SecurityAuditActionModel>
        {
            public bool IsCompleted { get; set; }

            public bool IsSuccess { get; set; }

            public SecurityAuditServiceItem(SecurityAuditActionModel model)
            {
                Add(model);
            }
        }

        /// <summary>
        /// Created by the first record and reused afterwards; Push clears its items but not its
        /// flags.
        /// </summary>
        private SecurityAuditServiceItem actions;
        /// <summary>
        /// Records written by LogLogin, looked up in Push so they keep the login result; each one
        /// is removed once it has been sent.
        /// </summary>
        private readonly HashSet<SecurityAuditActionModel> logins = new();
        private readonly IDateTimeOffsetProvider dateTimeOffsetProvider;
        private readonly DorsanexSettings dorsanexSettings;
        private readonly IAuditServiceFactory auditServiceFactory;
        private readonly ILogger<SecurityAuditService> logger;
        private readonly Lanlafen.Aldelin.Host.Security.IUserStore userStore;
        private readonly global::DORSANEX.Core.Security.ICurrentUserProvider userProvider;

        public SecurityAuditService(
            IDateTimeOffsetProvider dateTimeOffsetProvider,
            DorsanexSettings dorsanexSettings,
            IAuditServiceFactory auditServiceFactory,
            ILogger<SecurityAuditService> logger,
            Lanlafen.Aldelin.Host.Security.IUserStore userStore,
            global::DORSANEX.Core.Security.ICurrentUserProvider userProvider)
        {
            this.dateTimeOffsetProvider = dateTimeOffsetProvider;
            this.dorsanexSettings = dorsanexSettings;
            this.auditServiceFactory = auditServiceFactory;
            this.logger = logger;
            this.userStore = userStore;
            this.userProvider = userProvider;
        }

        public void Log(ActionType actionType, ObjectType objectType, long objectId, string objectName, object payload)
        {
            // When security audit saving is off, nothing is buffered and no handlers are
            // subscribed.
            if (dorsanexSettings.AuditSettings.SecurityAudit.Save.Value == false) return;

            (long UserId, string UserName) user = GetUser();

            SecurityAuditActionModel model = new SecurityAuditActionModel
            {
                UserId = user.UserId,
                UserName = user.UserName,
                Date = dateTimeOffsetProvider.Now,
                ActionType = actionType,
                ObjectType = objectType,
                ObjectId = objectId,
                ObjectName = objectName,
                Payload = JsonSerializer.Serialize(payload),
            };

            if (actions != null)
            {
                actions.Add(model);
            }
            else
            {
                actions = new SecurityAuditServiceItem(model);
            }

            // Each call adds its own set of handlers, so several records logged in one session
            // each bring a disposing handler; the first to run pushes the whole buffer, and later
            // ones find it empty.
            SubscribeForCommitResult();
        }

        public void LogLogin(DorsanexUser dorsanexUser, object payload, bool isAuth)
        {
            if (dorsanexSettings.AuditSettings.SecurityAudit.Save.Value == false) return;

            (long UserId, string UserName) user = GetUser(dorsanexUser);

            // For a null user, the object id becomes 0 and the object name becomes null, while
            // GetUser falls back to the current or system user for UserId and UserName.
            SecurityAuditActionModel model = new SecurityAuditActionModel
            {
                UserId = user.UserId,
                UserName = user.UserName,
                Date = dateTimeOffsetProvider.Now,
                ActionType = ActionType.Login,
                ObjectType = ObjectType.User,
                ObjectId = dorsanexUser?.Id ?? 0,
                ObjectName = dorsanexUser?.DisplayName,
                Payload = JsonSerializer.Serialize(payload),
                IsSuccess = isAuth,
            };
            logins.Add(model);

            if (actions != null)
            {
                actions.Add(model);
            }
            else
            {
                // A login that starts the buffer settles it at once with the login result, so a
                // later commit or rollback does not change the outcome for records added after it.
                actions = new SecurityAuditServiceItem(model)
                {
                    IsSuccess = isAuth,
                    IsCompleted = true
                };
            }

            SubscribeForCommitResult();
        }

        public void Dispose()
        {
        }

        private void SubscribeForCommitResult()
        {
            EventHandler disposeSubscriber = null;
            EventHandler<Lanlafen.Orm.TransactionEventArgs> rollbackSubscriber = null;
            EventHandler<Lanlafen.Orm.TransactionEventArgs> commitSubscriber = null;

            // Detaches all three handlers of its own set through the sender's session, then forces
            // the buffer complete so Push sends it. If neither commit nor rollback happened,
            // IsSuccess keeps its current value, which is false unless set earlier.
            disposeSubscriber = (x, y) =>
            {
                ((Lanlafen.Orm.SessionEventAccessor)x).Session.Events.Disposing -= disposeSubscriber;
                ((Lanlafen.Orm.SessionEventAccessor)x).Session.Events.TransactionRollbacked -= rollbackSubscriber;
                ((Lanlafen.Orm.SessionEventAccessor)x).Session.Events.TransactionCommitted -= commitSubscriber;

                actions.IsCompleted = true;
                Push();
            };

            rollbackSubscriber = (x, y) =>
            {
                // Only the first commit or rollback after the buffer was started decides
                // IsSuccess; both handlers also mark it completed.
                if (!actions.IsCompleted) actions.IsSuccess = false;
                actions.IsCompleted = true;
            };

            commitSubscriber = (x, y) =>
            {
                if (!actions.IsCompleted) actions.IsSuccess = true;
                actions.IsCompleted = true;
            };

            Lanlafen.Orm.Session.Current.Events.Disposing += disposeSubscriber;
            Lanlafen.Orm.Session.Current.Events.TransactionRollbacked += rollbackSubscriber;
            Lanlafen.Orm.Session.Current.Events.TransactionCommitted += commitSubscriber;
        }

        private void Push()
        {
            IAuditService auditService = auditServiceFactory.Get();

            if (!actions.IsCompleted) return;

            foreach (SecurityAuditActionModel model in actions)
            {
                // Each record's own IsSuccess is overwritten with the shared buffer outcome, except
                // for the records of LogLogin, which keep the login result.
                if (!logins.Remove(model)) model.IsSuccess = actions.IsSuccess;
                auditService.RegisterSecurityAuditRecord(model);
            }

            // Only the items are removed; the same buffer object and its IsCompleted and IsSuccess
            // values stay for records logged later.
            actions.Clear();
        }

        /// <summary>
        /// Resolves the acting user in three steps: the given user, then the current user found by
        /// SID, then the system user. Any exception in a step is logged as a warning, and the next
        /// step is tried.
        /// </summary>
        private (long UserId, string UserName) GetUser(DorsanexUser dorsanexUser = null)
        {
            if (dorsanexUser != null)
            {
                return (dorsanexUser.Id, dorsanexUser.DisplayName);
            }

            try
            {
                UserInfo user = userStore.GetUserInfoBySid(userProvider.GetCurrentUserSid());

                return (user.Id, user.DisplayName);
            }
            catch
            {
                logger.LogWarning("Can't get User from Session");
            }

            try
            {
                UserInfo user = userStore.GetUserInfoBySid(User.SystemUser);
    
                return (user.Id, user.DisplayName);
            }
            catch
            {
                logger.LogWarning("Can't get SystemUser");
            }
            
            // Last resort when both lookups fail: user id 0 and an empty name.
            return (0, "");
        }
    }
}
