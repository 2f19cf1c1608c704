/*
 * Projects ticket message and ticket notification entities into DTOs, each mapper handing its
 * projection to MapperBase as an expression tree, not a compiled delegate. Related entities are
 * cut down to their ids, or to a short user record.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using DORSANEX.Core.DO.Repository;
using Lanlafen.DORSANEX.Host.Contracts.Data.User;
using Lanlafen.DORSANEX.RealtimeContext;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class TicketMessageMapper : MapperBase<TicketMessage, TicketMessageDto>
    {
        /// <summary>
        /// Only the author's Id and DisplayName go into a new UserShortDto, so no other author data
        /// reaches the DTO.
        /// </summary>
        protected override Expression<Func<TicketMessage, TicketMessageDto>> MapExpression => x => new TicketMessageDto {
            Id = x.Id,
            Author = new UserShortDto {Id     = x.Author.Id,
                                       DisplayName = x.Author.DisplayName},
            Message    = x.Message,
            Timestamp  = x.Timestamp
        };
    }

    public class TicketNotificationMapper : MapperBase<TicketNotification, TicketNotificationDto>
    {
        /// <summary>
        /// Each optional template becomes its id or null; for example, a notification with no SMS
        /// template gets a null SmsTemplateId. Filters and users become sequences of their ids, and
        /// TicketStage is copied as is.
        /// </summary>
        protected override Expression<Func<TicketNotification, TicketNotificationDto>> MapExpression => ticketNotification => new TicketNotificationDto {
            Id = ticketNotification.Id,
            Name = ticketNotification.Name,
            TicketFilterIds = ticketNotification.TicketFilters.Select(x=>x.Id),
            SmsTemplateId = ticketNotification.SmsTemplate == null ? (long?)null : ticketNotification.SmsTemplate.Id,
            EmailTemplateId = ticketNotification.EmailTemplate == null ? (long?)null : ticketNotification.EmailTemplate.Id,
            WebNotificationTemplateId = ticketNotification.WebNotificationTemplate == null ? (long?)null : ticketNotification.WebNotificationTemplate.Id,
            TelegramTemplateId = ticketNotification.TelegramTemplate == null ? (long?)null : ticketNotification.TelegramTemplate.Id,
            YandexTemplateId = ticketNotification.YandexTemplate == null ? (long?)null : ticketNotification.YandexTemplate.Id,
            UserIds = ticketNotification.Users.Select(x=>x.Id),
            TicketStage = ticketNotification.TicketStage
        };
    }
}
