/*
 * Tracks when messages passing through pipeline blocks are finished, including messages that are
 * split into parts or merged into one. MessageAwaiter keeps a counter that starts at 1. Continue
 * raises it and Complete lowers it, and the task finishes only when the counter reaches zero, at
 * which point every joined awaiter is completed as well. AwaitableMessage pairs a payload with an
 * awaiter, and its Continue, Split, Join and Union build new messages whose completion feeds back
 * to the messages they came from.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;

namespace DORSANEX.Core.Pipeline.Blocks;

public class MessageAwaiter
{
    /// <summary>
    /// Starts with one pending step. Each Continue adds steps and each Complete removes one.
    /// </summary>
    private int counter = 1;
    private TaskCompletionSource<object?> awaiter = new();
    private readonly List<MessageAwaiter> joined = [];
    public void Complete(Exception? ex = null)
    {
        // Only the call that brings the counter to exactly zero gets in. Earlier calls just count
        // down, and later calls push the counter below zero and do nothing.
        if (Interlocked.Decrement(ref counter) == 0)
        {
            try
            {
                // Joined awaiters are completed with the same exception before this awaiter's own
                // task is set. A split part therefore counts once against its original, and a
                // union finishes each of its members.
                foreach (var item in joined)
                {
                    item.Complete(ex);
                }
                if (ex is null)
                {
                    awaiter.SetResult(0);
                }
                else
                {
                    awaiter.SetException(ex);
                }
            }
            catch (Exception x)
            {
                Console.WriteLine(x);
                throw;
            }
        }
    }
    public MessageAwaiter Continue(int increments = 1)
    {
        for (int i = 0; i < increments; i++)
        {
            Interlocked.Increment(ref counter);
        }
        return this;
    }

    public Task Task => awaiter.Task;

    internal MessageAwaiter Join(MessageAwaiter awaiter)
    {
        joined.Add(awaiter);
        return this;
    }
    internal MessageAwaiter Join(IEnumerable<MessageAwaiter> awaiters)
    {
        joined.AddRange(awaiters);
        return this;
    }

    public static MessageAwaiter Union(IEnumerable<MessageAwaiter> awaiters)
    {
        // The union awaiter starts at 1, so a single Complete on it completes every listed
        // awaiter.
        return new MessageAwaiter().Join(awaiters);
    }
}

public class AwaitableMessage
{
    private readonly MessageAwaiter awaiter;

    public object Data { get; }

    public object SourceData { get; }

    public Task Task => awaiter.Task;
    private static readonly ConcurrentDictionary<Type, Func<IEnumerable<object>, object>> arrayConverters = new();
    public AwaitableMessage(object data, MessageAwaiter awaiter, object sourceData)
    {
        this.awaiter = awaiter;
        this.Data = data;
        SourceData = sourceData;
    }
    public AwaitableMessage(object data)
    {
        awaiter = new();
        this.Data = data;
    }

    public AwaitableMessage Continue(object data, int expectedCount = 0)
    {
        // With the default of 0, the new message shares the same awaiter without adding a step, so
        // completing it finishes the original. With 2, the counter goes from 1 to 3 and three
        // Completes are needed.
        return new(data, awaiter.Continue(expectedCount), Data);
    }

    public AwaitableMessage Join(AwaitableMessage right)
    {
        // Data becomes a (left, right) tuple. The awaiter is this message's own, now joined to
        // right's, so completing the pair also completes right.
        return new((Data, right.Data), awaiter.Join(right.awaiter), null);
    }

    public static AwaitableMessage Union(AwaitableMessage[] childs)
    {
        if (childs == null) throw new ArgumentNullException(nameof(childs));
        // Data is an object array of the children's payloads, in the order given.
        return new(childs.Select(x => x.Data).ToArray(), MessageAwaiter.Union(childs.Select(x => x.awaiter)), null);
    }

    public IEnumerable<AwaitableMessage> Split<TData>(TData[] data)
    {
        // Example: 3 parts add 2 to the counter, so three part completions replace the original
        // single step. An empty array has no parts, so the original step is completed at once.
        if (data.Length == 0) awaiter.Complete();
        else awaiter.Continue(data.Length - 1);
        // Each part gets a fresh awaiter joined to the original, so one Complete on a part counts
        // as one step of the original.
        return data.Select(x => new AwaitableMessage(x!, new MessageAwaiter().Join(awaiter), Data));
    }

    private static Func<IEnumerable<object>, object> BuildArrayConverter(Type targetType)
    {
        // Compiles a delegate that calls Map for targetType, turning a sequence of objects into a
        // typed array. For example, with targetType string it produces a string[].
        MethodInfo method = typeof(AwaitableMessage).GetMethod("Map", BindingFlags.NonPublic | BindingFlags.Static).MakeGenericMethod(targetType);
        ParameterExpression source = Expression.Parameter(typeof(IEnumerable<object>));
        return Expression.Lambda<Func<IEnumerable<object>, object>>(Expression.Convert(Expression.Call(method, source), typeof(object)), source).Compile();
    }

    /// <summary>
    /// OfType drops nulls and items of other types, so the result can be shorter than the source.
    /// </summary>
    private static TElement[] Map<TElement>(IEnumerable<object> source) => source.OfType<TElement>().ToArray();

    public void Complete(Exception? ex = null) => awaiter.Complete(ex);

    public override string ToString()
    {
        return Data?.ToString() ?? "Missing data";
    }
}
