/*
 * Loads message events for one driver over a time window and turns each entity into a
 * MessageEventModel for RecordContextBase, backed by a MemoryCache that all instances share.
 * GetEntityRecordsQuery supplies the ORM query for a window.
 * GetModelRecordsFromAnotherSourceOutsidePeriod takes records from the diagram cache service
 * unless fromQuery asks for the base path. GetModelRecords narrows the base queryable with a
 * device filter built as an expression tree, so the filter can be applied to the query itself.
 */
using DORSANEX.Core.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.Caching;
using Lanlafen.DORSANEX.Host;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class MessageEventContext(DiagramCacheService diagramCacheService, IDateTimeOffsetProvider dateTimeOffsetProvider) : RecordContextBase<MessageEvent, MessageEventModel, Guid>(dateTimeOffsetProvider)
{
    /// <summary>
    /// Static and created once in the static constructor, so every context instance reads and
    /// writes the same cache.
    /// </summary>
    private static readonly MemoryCache cache;

    static MessageEventContext()
    {
        cache = new MemoryCache("messageEventContext");
    }

    #region record's methods
    protected override MemoryCache Cache => cache;

    protected override Func<MessageEvent, MessageEventModel> GetModel => r => new MessageEventModel(r);

    public override string ModelEventLogId => "MessageEvent";

    /// <summary>
    /// For each device it builds (Number == Identifier AND Class == Class) and ORs these together.
    /// With devices A and B, a record passes if it matches A's pair or B's pair. An empty array
    /// gives null, which means no device filter.
    /// </summary>
    public Expression<Func<MessageEvent, bool>> GetDeviceFilterExpression(DeviceModel[] devices)
    {
        Expression resultExpression = null;

        var parameter = Expression.Parameter(typeof(MessageEvent));
        var propertyNumber = typeof(MessageEvent).GetProperty(nameof(MessageEvent.Number));
        var propertyClass = typeof(MessageEvent).GetProperty(nameof(MessageEvent.Class));
        foreach (var device in devices)
        {
            var exprNumber = Expression.Equal(Expression.Property(parameter, propertyNumber), Expression.Constant(device.Identifier));
            var exprClass = Expression.Equal(Expression.Property(parameter, propertyClass), Expression.Constant(device.Class));
            var andExpression = Expression.And(exprNumber, exprClass);
            resultExpression = resultExpression == null ? andExpression : Expression.Or(resultExpression, andExpression);
        }

        if (resultExpression == null)
        {
            return null;
        }

        return Expression.Lambda<Func<MessageEvent, bool>>(resultExpression, parameter);
    }

    /// <summary>
    /// The devices list must not be null. An empty list leaves the window query unfiltered. Rows
    /// are fetched at AsEnumerable and each one is mapped through GetModel.
    /// </summary>
    public virtual List<MessageEventModel> GetModelRecords(Guid key, DateTimeOffset from, DateTimeOffset until, IList<DeviceModel> devices)
    {
        var query = GetEntityRecordsQueryable(key, from, until);
        var expression = GetDeviceFilterExpression(devices.ToArray());
        if (expression != null)
        {
            query = query.Where(expression);
        }

        return query.AsEnumerable().Select(GetModel).ToList();
    }

    /// <summary>
    /// Overlap rule: a record counts if it starts before endDate and is either still open or ends
    /// after startDate. For example, an event from 09:00 to 11:00 matches a 10:00–12:00 window.
    /// Results are ordered by Id.
    /// </summary>
    protected override IQueryable<MessageEvent> GetEntityRecordsQuery(Guid key, DateTimeOffset startDate, DateTimeOffset endDate)
    {
        return Query.All<MessageEvent>()
            .Where(r => r.DriverIdentifier == key
                     && r.TimeStamp < endDate
                     && (r.EndTimeStamp == null || r.EndTimeStamp > startDate))
            .OrderBy(r => r.Id);
    }

    protected override List<MessageEventModel> GetModelRecordsFromAnotherSourceOutsidePeriod(Guid key, CacheContextDatePeriod period, bool fromQuery = false)
    {
        if (!fromQuery)
        {
            // Applies the same overlap rule in memory to the events that the diagram cache service
            // holds for this driver.
            return [..diagramCacheService
                        .GetMessageEvents(key)
                        .Where(r => r.StartDate < period.End
                                 && (r.EndDate == null || r.EndDate > period.Start))];
        }

        return base.GetModelRecordsFromAnotherSourceOutsidePeriod(key, period);
    }
    #endregion
}
