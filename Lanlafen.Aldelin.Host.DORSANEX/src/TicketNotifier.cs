/*
 * Turns published ticket changes into scheduled notification messages. InnerStart subscribes
 * HandleTicketChange to TicketNotificationService and InnerStop disposes that subscription, so
 * changes reach the handler only between start and stop. For each change the handler loads the
 * ticket as the system user and maps the kind of change to a stage type. It then finds the ticket
 * filters that match the ticket and the notifications attached to them. For each template a
 * notification has, it schedules messages over that transport, with template parameters built from
 * the ticket by BuildParameters, including a link to the ticket's page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DORSANEX.Core;
using DORSANEX.Core.Localization;
using DORSANEX.Messenger.Client.Models;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  /// <summary>
  /// Представляет оповещатель об изменениях заявок.
  /// </summary>
  public class TicketNotifier: RuntimeBase
  {
    private readonly ICommonSessionExecutor commonSessionExecutor;

    private readonly TicketNotificationService ticketNotificationService;

    private readonly DorsanexSettings dorsanexSettings;

    private readonly ILocalizationService localizer;

    private readonly NotificationMessageTaskBuilder notificationMessageTaskBuilder;

    private IDisposable subscription;
    /// <summary>
    /// Builds the placeholder values that message templates refer to by these fixed keys. Chains
    /// such as ticket.TicketType.TicketSource.TicketGroup and ticket.CurrentStageRecord are read
    /// without null checks, so each link must be present.
    /// </summary>
    private Dictionary<string, string> BuildParameters(Ticket ticket) {
        string BuildUrl() {
            // An empty or whitespace DorsanexUrl yields an empty link rather than a relative path.
            var url = dorsanexSettings.SystemSettings.DorsanexUrl.Value;
            if (string.IsNullOrWhiteSpace(url))
            {
                return string.Empty;
            }

            if (url.Last() != '/')
            {
                url += "/";
            }

            return $"{url}arm#/foreman/ticketDetail/{ticket.Id}";
        }

        var ticketUrl = BuildUrl();
        // The comment is the text of the message with the latest Timestamp. A ticket without
        // messages gives null, which becomes an empty string below.
        var comment = ticket.Messages.OrderByDescending(x => x.Timestamp).FirstOrDefault()?.Message;
        // A missing executor falls back to the localized "executorIsNotAssigned" text. The stage
        // timestamp uses a fixed day.month.year 24-hour format, while StartDate uses the default
        // ToString of its type.
        return new Dictionary<string, string> {
            { "DepartmentName", ticket.Equipment.Department.GetDisplayText() },
            { "EquipmentName", ticket.Equipment.GetDisplayText() },
            { "Ticket.Group", ticket.TicketType.TicketSource.TicketGroup.GetDisplayText() },
            { "Ticket.Source", ticket.TicketType.TicketSource.GetDisplayText() },
            { "Ticket.Type", ticket.TicketType.GetDisplayText() },
            { "Ticket.Author", ((Subject)ticket.Author)?.DisplayName },
            { "Ticket.Executor", ticket.CurrentAssignment?.Executor?.DisplayName ?? localizer.Translate("executorIsNotAssigned") },
            { "Ticket.StartDate", ticket.StartDate.ToString() },
            { "Ticket.CurrentStageRecord.StageType", ticket.CurrentStageRecord.StageType.GetName() },
            { "Ticket.CurrentStageRecord.TimeStamp", ticket.CurrentStageRecord.StartDate.ToString("dd.MM.yyyy HH:mm:ss") },
            { "Ticket.URL", ticketUrl},
            { "Ticket.Comment", comment ?? string.Empty}
          };
    }

    /// <summary>
    /// A filter matches when each of its four criteria lists is either empty, meaning no
    /// restriction, or contains the ticket's value. For example, a filter with no types, sources or
    /// groups and Equipment holding only the ticket's equipment matches every ticket on that
    /// equipment.
    /// </summary>
    private TicketFilter[] GetAllSuitableFilters(Ticket ticket) {
        var filters = Query.All<TicketFilter>()
                           .Where(f => f.TicketTypes.Any()
                                         ? f.TicketTypes.Contains(ticket.TicketType)
                                         : true)
                           .Where(f => f.TicketSources.Any()
                                         ? f.TicketSources.Contains(ticket.TicketType.TicketSource)
                                         : true)
                           .Where(f => f.TicketGroups.Any()
                                         ? f.TicketGroups.Contains(ticket.TicketType.TicketSource.TicketGroup)
                                         : true)
                           .Where(f => f.Equipment.Any()
                                         ? f.Equipment.Contains(ticket.Equipment)
                                         : true);
        return filters.ToArray();
    }

    private void HandleTicketChange(TicketChange ticketChange) {
        // The lookup and the scheduling run inside the executor under User.SystemUser, not under
        // the identity of whoever caused the change.
        commonSessionExecutor.Execute(User.SystemUser, () => {
            // The ticket is loaded by the change's TicketId, so the parameters reflect its stored
            // state when the handler runs.
            var ticket = Query.Single<Ticket>(ticketChange.TicketId);
            var ticketChangeStageType = TicketChangeToTicketStageType(ticketChange);
            var filters = GetAllSuitableFilters(ticket);
            // Notifications are gathered per matching filter. A notification with no stage applies
            // to every change; otherwise its stage must equal the mapped stage, compared as
            // nullable ints.
            var ticketNotifications = filters.SelectMany(filter => Query.All<TicketNotification>()
                                             .Where(x => x.TicketFilters.Contains(filter))
                                             .Where(x => x.TicketStage == null || (int?)x.TicketStage == (int?)ticketChangeStageType)
                                             );
            // Distinct drops notifications reached through more than one matching filter, so each
            // notification is scheduled once per change.
            foreach (var notification in ticketNotifications.Distinct()) {
                var notificationUniqueName = $"TicketNotification {notification.Name}";
                // Each non-null template schedules its own messages to the notification's users,
                // so one notification can use up to five transports. The same unique name goes
                // with every transport. Parameters are passed as a delegate, so BuildParameters
                // runs only when the builder invokes it.
                if (notification.EmailTemplate != null)
                    notificationMessageTaskBuilder.BuildAndScheduleMessages(MessageTransportType.Email,
                        notification.EmailTemplate,
                        notification.Users,
                        () => BuildParameters(ticket),
                        notificationUniqueName
                        );

                if (notification.SmsTemplate != null)
                    notificationMessageTaskBuilder.BuildAndScheduleMessages(MessageTransportType.Sms,
                        notification.SmsTemplate,
                        notification.Users,
                        () => BuildParameters(ticket),
                        notificationUniqueName
                        );

                if (notification.WebNotificationTemplate != null)
                    notificationMessageTaskBuilder.BuildAndScheduleMessages(MessageTransportType.Web,
                        notification.WebNotificationTemplate,
                        notification.Users,
                        () => BuildParameters(ticket),
                        notificationUniqueName
                        );

                if (notification.TelegramTemplate != null)
                    notificationMessageTaskBuilder.BuildAndScheduleMessages(MessageTransportType.Telegram,
                        notification.TelegramTemplate,
                        notification.Users,
                        () => BuildParameters(ticket),
                        notificationUniqueName
                        );

                if (notification.YandexTemplate != null)
                    notificationMessageTaskBuilder.BuildAndScheduleMessages(MessageTransportType.Yandex,
                        notification.YandexTemplate,
                        notification.Users,
                        () => BuildParameters(ticket),
                        notificationUniqueName
                        );
            };
        });
    }

    /// <summary>
    /// Maps each listed change type to the stage it leads to. Any other change yields
    /// default(TicketStageType), which is then matched against notification stages like a real
    /// stage.
    /// </summary>
    private TicketStageType TicketChangeToTicketStageType(TicketChange ticketChange) {
      switch (ticketChange) {
          case TicketCreatedChange:
              return TicketStageType.New;
          case TicketAssignChange:
              return TicketStageType.AssignedToExecutor;
          case TicketAssignAcceptChange:
              return TicketStageType.AcceptedByExecutor;
          case TicketAssignRefuseChange:
              return TicketStageType.ExecutionRefused;
          case TicketStartChange:
              return TicketStageType.Executing;
          case TicketCompleteChange:
              return TicketStageType.CompletedByExecutor;
          case TicketCompleteAcceptChange:
              return TicketStageType.AcceptedByAuthor;
          case TicketCompleteRefuseChange:
              return TicketStageType.RefusedByAuthor;
          case TicketCancelChange:
              return TicketStageType.Cancelled;
          case TicketCloseChange:
              return TicketStageType.ExecutionImpossible;
          default:
              return default;
      }
    }

    #region RuntimeBase members

    protected override void InnerStart() {
      base.InnerStart();
      // The predicate accepts every change, so all changes published through Notify reach
      // HandleTicketChange.
      subscription = ticketNotificationService.Subscribe(_ => true, HandleTicketChange);
    }

    protected override void InnerStop() {
      base.InnerStop();
      // Disposing ends delivery. Clearing the field makes a second stop harmless and lets a later
      // start subscribe again.
      subscription?.Dispose();
      subscription = null;
    }

    #endregion
    

    public TicketNotifier(ICommonSessionExecutor commonSessionExecutor,
      TicketNotificationService ticketNotificationService,
      DorsanexSettings dorsanexSettings,
      ILocalizationService localizer,
      NotificationMessageTaskBuilder notificationMessageTaskBuilder) {
      this.commonSessionExecutor = commonSessionExecutor;
      this.ticketNotificationService = ticketNotificationService;
      this.dorsanexSettings = dorsanexSettings;
      this.localizer = localizer;
      this.notificationMessageTaskBuilder = notificationMessageTaskBuilder;
    }
  }
}
