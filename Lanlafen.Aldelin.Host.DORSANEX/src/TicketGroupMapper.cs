/*
 * Projects a ticket group into a DTO with its Id, Name, Icon and Index, the fields the group
 * factory reads.
 */
using System;
using System.Linq.Expressions;
using DORSANEX.Core.DO.Repository;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class TicketGroupMapper : MapperBase<TicketGroup, TicketGroupDto>
{
    protected override Expression<Func<TicketGroup, TicketGroupDto>> MapExpression =>
        ticketGroup => new TicketGroupDto() {
            Id = ticketGroup.Id,
            Name = ticketGroup.Name,
            Icon = ticketGroup.Icon,
            Index = ticketGroup.Index,
        };
}
