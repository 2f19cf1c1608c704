/*
 * Supplies message events to RecordContextBase keyed by a driver Guid alone, with no channel,
 * backed by a shared static MemoryCache. Database rows overlapping a time window come from
 * GetEntityRecordsQuery, and GetModelRecords can further narrow them to specific devices. It does
 * this with a predicate built at runtime by GetDeviceFilterExpression. Outside the cached period,
 * events come from DiagramCacheService unless fromQuery is set.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.Caching;
using System.Collections.Generic;
using System.Reflection;

namespace Lanlafen.Aldelin.Host.DORSANEX;

using Query = Lanlafen.Orm.Query;

public class MessageEventContext(
    DiagramCacheService diagramCacheService,
    global::DORSANEX.Core.Services.IDateTimeOffsetProvider dateTimeOffsetProvider
    ) : RecordContextBase<MessageEvent, MessageEventModel, Guid>(dateTimeOffsetProvider)
{
    private static readonly MemoryCache cache = new("messageEventContext");


    protected override MemoryCache Cache => cache;

    protected override Func<MessageEvent, MessageEventModel> GetModel => r => new MessageEventModel(r);

    public override string ModelEventLogId => "MessageEvent";

    /// <summary>
    /// Builds one predicate that matches an event whose Number and Class equal those of any listed
    /// device. For devices (5, A) and (7, B) it yields (Number == 5 and Class == A) or (Number == 7
    /// and Class == B). An empty array produces no expression, and the result is null.
    /// </summary>
    public Expression<Func<MessageEvent, bool>> GetDeviceFilterExpression(DeviceModel[] devices)
    {
        Expression? whereExpression = null;
        var type = typeof(MessageEvent);
        var numberProperty = type.GetProperty(nameof(MessageEvent.Number));
        var classProperty = type.GetProperty(nameof(MessageEvent.Class));
        // One shared parameter is used in every clause, so the final lambda binds a single
        // MessageEvent.
        var parameterExpression = Expression.Parameter(type);

        foreach (var device in devices)
        {
            var numberPropertyExpression = Expression.Property(parameterExpression, numberProperty!);
            var numberCondition = Expression.Equal(numberPropertyExpression, Expression.Constant(device.Identifier));

            var classPropertyExpression = Expression.Property(parameterExpression, classProperty!);
            var classCondition = Expression.Equal(classPropertyExpression, Expression.Constant(device.Class));

            var condition = Expression.And(numberCondition, classCondition);
            // The first device starts the chain, and each later one is ORed onto it.
            whereExpression = whereExpression == null
                ? condition
                : Expression.Or(whereExpression, condition);
        }

        return whereExpression != null
            ? Expression.Lambda<Func<MessageEvent, bool>>(whereExpression, parameterExpression)
            : null;
    }

    /// <summary>
    /// Starts from the base queryable for the key and window, then adds the device filter only when
    /// one was built. An empty device list therefore returns every matching event. AsEnumerable
    /// switches to in-memory mapping so GetModel runs on loaded entities.
    /// </summary>
    public virtual List<MessageEventModel> GetModelRecords(
        Guid key, 
        DateTimeOffset from, 
        DateTimeOffset until, 
        IList<DeviceModel> devices)
    {
        var items = GetEntityRecordsQueryable(key, from, until);
        var deviceFilter = GetDeviceFilterExpression(devices.ToArray());

        if (deviceFilter != null)
        {
            items = items.Where(deviceFilter);
        }

        return items.AsEnumerable()
            .Select(GetModel)
            .ToList();
    }

    /// <summary>
    /// Uses TimeStamp and EndTimeStamp as the event period: events start before endDate and either
    /// have no end or end after startDate. Results are ordered by Id.
    /// </summary>
    protected override IQueryable<MessageEvent> GetEntityRecordsQuery(Guid key, DateTimeOffset startDate,
        DateTimeOffset endDate)
        => Query.All<MessageEvent>()
            .Where(r => r.DriverIdentifier == key
                        && r.TimeStamp < endDate
                        && (r.EndTimeStamp == null || r.EndTimeStamp > startDate))
            .OrderBy(r => r.Id);


    protected override List<MessageEventModel> GetModelRecordsFromAnotherSourceOutsidePeriod(Guid key,
        CacheContextDatePeriod period, bool fromQuery = false)
    {
        if (!fromQuery)
        {
            // In-memory overlap check on the model's StartDate and EndDate, matching the database
            // rule.
            return diagramCacheService.GetMessageEvents(key).Where(r => r.StartDate < period.End && (r.EndDate == null || r.EndDate > period.Start)).ToList();
        }

        return base.GetModelRecordsFromAnotherSourceOutsidePeriod(key, period);
    }
}
