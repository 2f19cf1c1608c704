/*
 * Defines the expression that projects a ticket assignment into its DTO, copying Id, Start and
 * End, and reducing both the assigning user and the executor to just their Id and DisplayName.
 */
using System;
using System.Linq.Expressions;
using AutoMapper;
using DORSANEX.Core.DO.Repository;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class TicketAssignmentMapper : MapperBase<TicketAssignment, TicketAssignmentDto>
{
    protected override Expression<Func<TicketAssignment, TicketAssignmentDto>> MapExpression =>
        ticketAssignment => new TicketAssignmentDto {
            Id = ticketAssignment.Id,
            Start = ticketAssignment.Start,
            End = ticketAssignment.End,
            AssignedBy = new() {
                Id = ticketAssignment.AssignedBy.Id,
                DisplayName = ticketAssignment.AssignedBy.DisplayName,
            },
            Executor = new() {
                Id = ticketAssignment.Executor.Id,
                DisplayName = ticketAssignment.Executor.DisplayName,
            },
        };
}
