/*
 * Turns event messages into repository Add commands, producing one only when the event differs
 * from the last value recorded for its driver-state identifier. Handle finds the subscription
 * config, rebuilds the entry for that identifier in the shared EventLoggerState when needed,
 * compares the message with the stored PreviousValue and replaces it with the newly built DTO.
 * BuildCommand wraps that DTO in Add<T> for the DTO's runtime type, using a constructor delegate
 * compiled once per type. Because Handle is an iterator, none of this runs until the sequence
 * returned by HandleAsync is enumerated.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Threading.Tasks;
using DORSANEX.Adapter.Contracts;
using DORSANEX.Core.DO.Domain;
using DORSANEX.Core.Pipeline.Messages;
using DORSANEX.Core.Repository.Commands;
using Lanlafen.DORSANEX.EventManager;
using EventInfo = Lanlafen.DORSANEX.EventManager.EventInfo;

namespace DORSANEX.Adapter.Core.EventLogging;

public class BasicEventLogger : IMessageHandler<EventInfo, IEnumerable<IRepositoryCommand>, EventLoggerState>
{
    private readonly EventLogSubscriptions logConfigs;
    private readonly IDomainProvider domainProvider;

    public BasicEventLogger(EventLogSubscriptions logConfigs, IDomainProvider domainProvider)
    {
        this.logConfigs = logConfigs;
        this.domainProvider = domainProvider;
    }

    /// <summary>
    /// Iterator yielding zero or one command; the null checks, the state changes and any exception
    /// happen only when the caller enumerates the result, not when HandleAsync is called.
    /// </summary>
    private IEnumerable<IRepositoryCommand> Handle(EventInfo message, EventLoggerState state)
    {
        message = message ?? throw new ArgumentNullException(nameof(message));
        state = state ?? throw new ArgumentNullException(nameof(state));

        if (!logConfigs.TryGetValue(message.DriverStateIdentifier, out var logConfig))
        {
            yield break;
        }

        var driverType = message.GetType();
        var id = message.DriverStateIdentifier;

        // Rebuild when there is no entry, when the subscription token differs from the one the
        // entry was built with, or when TypeInfo is null, as in entries seeded by
        // EventLoggerStateFactory; PreviousValue is carried over so change detection continues
        // across the rebuild.
        if (!state.Mapping.TryGetValue(id, out var typeInfo) || typeInfo.Token != logConfig.Token || typeInfo.TypeInfo == null)
        {
            var entityType = domainProvider.Domain.Configuration.Types.PersistentTypes.SingleOrDefault(t => t.Name == logConfig.EntityName);

            if (entityType == null)
            {
                throw new InvalidOperationException($"Domain is missing entity of type {logConfig.EntityName}");
            }

            var fields = logConfig.Fields.ToImmutableArray();
            var newTypeInfo = new GenericDtoTypeInfo(driverType, entityType, fields);
            typeInfo = new EventLoggerState.GenericDtoState(logConfig.Token, newTypeInfo)
            {
                PreviousValue = typeInfo?.PreviousValue
            };
            state.Mapping[id] = typeInfo;
        }

        // Unchanged events yield nothing, so repeated identical messages write no rows.
        if (typeInfo.TypeInfo!.AreEqual(typeInfo.PreviousValue!, message))
        {
            yield break;
        }

        typeInfo.PreviousValue = typeInfo.TypeInfo.Build(message);

        yield return BuildCommand(typeInfo.PreviousValue);
    }

    /// <summary>
    /// Shared across instances; access is guarded by locking on the dictionary itself.
    /// </summary>
    private static readonly Dictionary<Type, Func<GenericDto, IRepositoryCommand>> commandConstructorsCache = new();

    /// <summary>
    /// The lookup and the store each take the lock, but compiling happens outside it, so two
    /// threads may compile the same delegate and the later store wins. Example: a
    /// GenericDto&lt;X&gt; yields new Add&lt;GenericDto&lt;X&gt;&gt;((GenericDto&lt;X&gt;)dto).
    /// </summary>
    private IRepositoryCommand BuildCommand(GenericDto dto)
    {
        var dtoType = dto.GetType();
        Func<GenericDto, IRepositoryCommand>? result;
        lock (commandConstructorsCache)
        {
            commandConstructorsCache.TryGetValue(dtoType, out result);
        }

        if (result == null)
        {
            var commandType = typeof(Add<>).MakeGenericType(dtoType);
            var paramArg = Expression.Parameter(typeof(GenericDto));
            var convertExpr = Expression.Convert(paramArg, dtoType);
            result = Expression.Lambda<Func<GenericDto, IRepositoryCommand>>(
                Expression.New(commandType.GetConstructor(new[] { dtoType })!, convertExpr),
                paramArg).Compile();
            lock (commandConstructorsCache)
            {
                commandConstructorsCache[dtoType] = result;
            }
        }

        return result(dto);
    }

    public Task<IEnumerable<IRepositoryCommand>> HandleAsync(EventInfo message, EventLoggerState state)
    {
        return Task.FromResult(Handle(message, state));
    }
}
