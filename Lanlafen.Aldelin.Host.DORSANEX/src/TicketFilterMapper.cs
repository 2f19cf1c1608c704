/*
 * Projects a ticket filter into its DTO with its name and the ids of its equipment, groups,
 * sources and types; Equipment ids fill WorkCenterIds, the same pairing the factory reads back.
 */
using DORSANEX.Core.DO.Repository;
using System;
using System.Linq;
using System.Linq.Expressions;
using AutoMapper;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class TicketFilterMapper : MapperBase<TicketFilter, TicketFilterDto>
{
    protected override Expression<Func<TicketFilter, TicketFilterDto>> MapExpression =>
        ticketFilter => new TicketFilterDto {
            Id = ticketFilter.Id,
            Name = ticketFilter.Name,
            WorkCenterIds = ticketFilter.Equipment.Select(x => x.Id),
            TicketGroupIds = ticketFilter.TicketGroups.Select(x => x.Id),
            TicketSourceIds = ticketFilter.TicketSources.Select(x => x.Id),
            TicketTypeIds = ticketFilter.TicketTypes.Select(x => x.Id)
        };
}
