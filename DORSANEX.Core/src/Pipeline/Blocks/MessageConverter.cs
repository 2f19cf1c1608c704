/*
 * Routes pipeline messages of type TSource to linked targets. Each LinkTo call records a predicate
 * and mapping pair in Maps and asks the link factory for a filtered link. Map(AwaitableMessage)
 * later continues a message with the value from the first pair whose predicate accepts it. Array
 * payloads are rebuilt into TSource's element type by a converter compiled once per closed type.
 * Outcomes are reported to the monitor, and a message that no pair accepts is completed with no
 * result.
 */
namespace DORSANEX.Core.Pipeline.Blocks;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Threading.Tasks.Dataflow;
using DORSANEX.Core.Pipeline.Monitor;

public class MessageConverter<TSource>
{
    private readonly ISourceBlock<AwaitableMessage> source;
    private readonly IPipelineMonitor monitor;
    private readonly IPipelineLinkFactory linkFactory;
    private readonly Func<object?, BlockInfo> info;

    /// <summary>
    /// Keyed by delegate, so linking again with the same predicate instance replaces its mapping
    /// instead of adding a second one.
    /// </summary>
    private readonly Dictionary<Predicate<TSource>, Func<TSource, object?>> Maps = new();

    private static readonly Func<IEnumerable<object?>, object?> arrayConverter;

    static MessageConverter()
    {
        // Built once per TSource; when TSource is not an array type, any array payload makes
        // Convert throw InvalidCastException.
        arrayConverter = typeof(TSource).IsArray
            ? BuildArrayConverter(typeof(TSource).GetElementType()!)
            : _ => throw new InvalidCastException("Invalid message converter");
    }

    public MessageConverter(
        ISourceBlock<AwaitableMessage> source,
        IPipelineMonitor monitor,
        IPipelineLinkFactory linkFactory,
        Func<object?, BlockInfo> info)
    {
        this.source = source;
        this.monitor = monitor;
        this.linkFactory = linkFactory;
        this.info = info;
    }

    public IDisposable LinkTo<TTarget>(IPipelineBlockTarget<TTarget> target, Func<TSource, TTarget> map, Predicate<TSource>? predicate = null)
    {
        if (target == null)
            throw new ArgumentNullException(nameof(target));
        if (map == null)
            throw new ArgumentNullException(nameof(map));

        predicate ??= _ => true;

        Maps[predicate] = x => map(x);

        // The link only passes messages whose Data is already a TTarget and whose converted source
        // data satisfies the same predicate that routing used.
        return linkFactory
            .Build<TTarget>(source, info, x => x != null && x.Data is TTarget && predicate(Convert(x.SourceData)))
            .To(target);
    }

    public IDisposable LinkTo<TTarget>(IPipelineBlockTarget<TTarget> target, Predicate<TSource>? predicate = null) where TTarget : TSource
    {
        predicate ??= _ => true;

        // Narrows the routing predicate with a type test so only TTarget instances reach this
        // target, which makes the map a plain cast.
        return LinkTo(target, x => (TTarget)(object)x!, x => x is TTarget && predicate(x));
    }

    private bool Fits(KeyValuePair<Predicate<TSource>, Func<TSource, object?>> keyValuePair, TSource value)
    {
        return keyValuePair.Key(value);
    }

    private AwaitableMessage Map(KeyValuePair<Predicate<TSource>, Func<TSource, object?>> keyValuePair, AwaitableMessage sourceMsg, TSource sourceData)
    {
        monitor.MessageProcessed(info(sourceData));
        return sourceMsg.Continue(keyValuePair.Value(sourceData));
    }

    private TSource Convert(object? source)
    {
        if (source is not Array array)
            return (TSource)source!;

        // Keeps only elements of the element type. For TSource string[], an object[] of "a", 1 and
        // null becomes an array holding just "a".
        return (TSource)arrayConverter(array.Cast<object?>())!;
    }

    private static Func<IEnumerable<object?>, object?> BuildArrayConverter(Type targetType)
    {
        // Static plus NonPublic matches only the generic Map<TElement>, not the instance Map
        // overloads.
        var method = typeof(MessageConverter<TSource>).GetMethod(nameof(Map), BindingFlags.Static | BindingFlags.NonPublic)!.MakeGenericMethod(targetType);

        var param = Expression.Parameter(typeof(IEnumerable<object?>));
        return Expression.Lambda<Func<IEnumerable<object?>, object?>>(Expression.Convert(Expression.Call(method, param), typeof(object)), param).Compile();
    }

    private static TElement?[] Map<TElement>(IEnumerable<object?> source)
    {
        return source.OfType<TElement>().ToArray();
    }

    public AwaitableMessage? Map(AwaitableMessage? source)
    {
        if (source == null)
            return null;
        if (source.Data == null)
        {
            source.Complete(null);
            return null;
        }

        try
        {
            var sourceData = Convert(source.Data);

            // Follows dictionary enumeration order; the first accepting predicate wins and later
            // pairs are not tried.
            foreach (var keyValuePair in Maps)
            {
                bool fits = false;
                try
                {
                    fits = Fits(keyValuePair, sourceData);
                }
                catch (Exception ex)
                {
                    // A throwing predicate is reported and treated as not matching, so routing
                    // moves on to the next pair.
                    monitor.MessageRaisedException(info(source.Data), ex);
                }

                if (fits)
                    return Map(keyValuePair, source, sourceData);
            }

            monitor.MessageTerminated(info(source.Data));
            source.Complete(null);
        }
        catch (Exception ex)
        {
            monitor.MessageRaisedException(info(source.Data), ex);
            monitor.MessageTerminated(info(source.Data));
            source.Complete(ex);
        }

        return null;
    }
}
