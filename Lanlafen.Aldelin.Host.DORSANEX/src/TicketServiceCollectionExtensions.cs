/*
 * Registers the ticket entities, their mappers and the ticket services with the dependency
 * injection container, for the host to call once at startup.
 */
using DORSANEX.Core.DO.Repository;
using Microsoft.Extensions.DependencyInjection;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// The class is static so that AddTicketServices can be called as an extension method on any
/// IServiceCollection.
/// </summary>
public static class TicketServiceCollectionExtensions
{
    /// <summary>
    /// Adds the ticket entity types, their mappers and the ticket services to the container and
    /// returns the same collection so calls can be chained.
    /// </summary>
    public static IServiceCollection AddTicketServices(this IServiceCollection services)
    {
        // The first five types are registered with a factory type as well as a mapper; the last
        // four get only a mapper. ITicketService resolves through the concrete registration, so
        // both return one shared TicketService within a scope. The notification service is a
        // singleton and must not take scoped services such as TicketService in its constructor.
        services
            .AddEntity<TicketGroup, TicketGroupDto, TicketGroupDto, TicketGroupFactory, TicketGroupMapper>()
            .AddEntity<TicketSource, TicketSourceDto, TicketSourceDto, TicketSourceFactory, TicketSourceMapper>()
            .AddEntity<TicketType, TicketTypeDto, TicketTypeDto, TicketTypeFactory, TicketTypeMapper>()
            .AddEntity<TicketFilter, TicketFilterDto, TicketFilterDto, TicketFilterFactory, TicketFilterMapper>()
            .AddEntity<TicketNotification, TicketNotificationDto, TicketNotificationDto, TicketNotificationFactory, TicketNotificationMapper>()
            .AddEntityMapper<TicketAssignmentMapper, TicketAssignment, TicketAssignmentDto>()
            .AddEntityMapper<TicketMapper, Ticket, TicketDto>()
            .AddEntityMapper<TicketMessageMapper, TicketMessage, TicketMessageDto>()
            .AddEntityMapper<TicketStageRecordMapper, TicketStageRecord, TicketStageRecordDto>()
            .AddScoped<TicketService>()
            .AddScoped<ITicketService>(provider => provider.GetRequiredService<TicketService>())
            .AddSingleton<TicketNotificationService>();
        return services;
    }
}
