/*
 * Builds the starting EventLoggerState by seeding each subscription whose entity is a persistent
 * EventLogBase subclass with its newest stored row as PreviousValue. TypeInfo is left null so
 * BasicEventLogger builds it on the first message while keeping that seeded value. BuildGetter
 * compiles, per entity type, a delegate that calls Get<TEntity> through reflection and copies the
 * entity into a GenericDto.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using DORSANEX.Adapter.Contracts;
using DORSANEX.Core.DO.Domain;
using DORSANEX.Core.Pipeline.Messages;
using DORSANEX.Core.Repository;
using Microsoft.Extensions.DependencyInjection;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace DORSANEX.Adapter.Core.EventLogging;

public class EventLoggerStateFactory : IMessageHandlerStateFactory<EventLoggerState>
{
    private static Dictionary<Type, Func<Guid, IServiceProvider, GenericDto>> Getters = new();

    public EventLoggerStateFactory(
        IServiceProvider provider,
        EventLogSubscriptions subscriptions,
        IDomainProvider domainProvider)
    {
        this.provider = provider;
        this.subscriptions = subscriptions;
        this.domainProvider = domainProvider;
    }

    private readonly IServiceProvider provider;
    private readonly EventLogSubscriptions subscriptions;
    private readonly IDomainProvider domainProvider;

    /// <summary>
    /// A state passed in is returned unchanged; only a null argument causes the repository reads
    /// for the subscriptions.
    /// </summary>
    public EventLoggerState Build(EventLoggerState? currentState = null)
    {
        if (currentState != null)
        {
            return currentState;
        }

        var mapping = new Dictionary<Guid, EventLoggerState.GenericDtoState>();
        foreach (var item in subscriptions)
        {
            var entityType =
                domainProvider.Domain.Configuration.Types.PersistentTypes.SingleOrDefault(t =>
                    t.Name == item.Value.EntityName);
            if (entityType == null ||
                !entityType.IsSubclassOf(typeof(EventLogBase)))
            {
                continue;
            }

            if (!Getters.TryGetValue(entityType, out var getter))
            {
                getter = BuildGetter(entityType);
            }

            // Null when no row exists for the identifier, which leaves PreviousValue null.
            var value = getter(item.Key, provider);
            mapping[item.Key] = new EventLoggerState.GenericDtoState(item.Value.Token, null)
            {
                PreviousValue = value
            };
        }
        return new EventLoggerState(mapping);
    }

    private Func<Guid, IServiceProvider, GenericDto> BuildGetter(Type entityType)
    {
        Func<Guid, IServiceProvider, EventLogBase> getFromRepository = null!;
        // Resolves the private static Get<TEntity> below, closed over the entity type; the
        // IsSubclassOf check in Build keeps its EventLogBase constraint satisfied.
        var method = GetType().GetMethod("Get", BindingFlags.Static | BindingFlags.NonPublic)!.MakeGenericMethod(entityType);
        var eventIdExp = Expression.Parameter(typeof(Guid));
        var localProviderExp = Expression.Parameter(typeof(IServiceProvider));
        Expression<Func<Guid, IServiceProvider, EventLogBase>> expression =
            Expression.Lambda<Func<Guid, IServiceProvider, EventLogBase>>(
                Expression.Call(
                    method,
                    eventIdExp,
                    localProviderExp),
                eventIdExp,
                localProviderExp);
        getFromRepository = expression.Compile();
        // Copied values are the entity's settable properties minus those named on EventLogBase,
        // because the base fields go to fixed DTO properties; an entity that adds one property P
        // contributes only P to the generic values.
        var eventLogBaseProps = typeof(EventLogBase).GetProperties().Where(x =>
            x.GetMethod != null && x.SetMethod != null).Select(x => x.Name);
        var entityProps = entityType.GetProperties().Where(x => x.GetMethod != null && x.SetMethod != null).Select(x => x.Name);
        var propsToGet = entityProps.Except(eventLogBaseProps);
        return (guid, localProvider) => ConvertFromEntity(getFromRepository(guid, localProvider))!;

        GenericDto? ConvertFromEntity(EventLogBase? entity)
        {
            if (entity == null) return null;
            var dto = new GenericDto()
            {
                DriverId = entity.DriverIdentifier,
                EventId = entity.DriverStateIdentifier,
                TimeStamp = entity.TimeStamp,
                Number = entity.Number,
            };
            foreach (var prop in propsToGet)
            {
                // Stored under the property name, which GenericDtoMapSetup reads back with
                // TryGetValue.
                dto[prop] = entity[prop];
            }

            return dto;
        }
    }

    /// <summary>
    /// Resolves the repository from the given provider on each call and returns the row with the
    /// latest TimeStamp for the identifier, or null if there is none.
    /// </summary>
    private static EventLogBase? Get<TEntity>(Guid eventId, IServiceProvider localProvider)
        where TEntity : EventLogBase
    {
        var repo = localProvider.GetRequiredService<IRepository<TEntity>>();
        return repo.Get().Where(x => x.DriverStateIdentifier == eventId)
            .OrderByDescending(x => x.TimeStamp)
            .FirstOrDefault();
    }
}
