/*
 * Collects inputs from typed entry points into batches and turns each batch into executed
 * repository commands that flow out to linked targets. Each entry point wraps an input in an
 * AwaitableMessage and offers it to a shared dataflow block. That block looks up a conversion for
 * the message's source to build an ITransactionMessage, which goes to a cumulative queue and then
 * to a handler. The handler runs the batch in one service scope and passes the adapter's executed
 * commands to an exit block that emits them one by one. Handler state is cached per state type and
 * dropped when that type fails.
 */
using DORSANEX.Core.DependencyInjection;
using DORSANEX.Core.ExceptionHandling;
using DORSANEX.Core.Pipeline.Factory;
using DORSANEX.Core.Pipeline.Messages;
using DORSANEX.Core.Pipeline.Monitor;
using DORSANEX.Core.Repository;
using DORSANEX.Core.Repository.Commands;
using Microsoft.Extensions.DependencyInjection;
using System.Collections.Concurrent;
using System.Reflection;
using System.Threading.Tasks.Dataflow;

namespace DORSANEX.Core.Pipeline.Blocks
{
	/// <summary>
	/// Acts both as a source of repository commands, through exitPoint, and as the owner of the
	/// typed inputs created by the AddEntryPoint overloads.
	/// </summary>
	public class TransactionPipelineBlock : PipelineBlock, IPipelineBlockSource<IRepositoryCommand>, IPipelineEntryPoint
	{
		private readonly IPipelineMonitor monitor;
		private readonly IInScopeExecutor<IServiceProvider> executor;

		private readonly TransformManyPipelineBlock<IRepositoryCommand[], IRepositoryCommand> exitPoint;
		private readonly CumulativeQueueBlock<ITransactionMessage> queue;
		private readonly string name;
		/// <summary>
		/// Holds the last built handler state for each state type; each batch reads and replaces
		/// it. An entry is removed when work using that type fails, so the next build starts from a
		/// null previous state. Stateless messages store null under NoState.
		/// </summary>
		private readonly Dictionary<Type, object> StatesCache = new();

		private CustomBlock block;

		/// <summary>
		/// Maps each object that offers messages to CustomBlock, whether an entry point itself or a
		/// link source, to the conversions that turn its AwaitableMessage into a queued
		/// ITransactionMessage. All entry points share this dictionary.
		/// </summary>
		private ConcurrentDictionary<object, LinkData> messageBuilders = new();

		internal TransactionPipelineBlock(string name, 
			TransformManyPipelineBlockFactory transformMany, 
			CumulativeQueueBlockFactory cumulativeQueue, 
			TransformPipelineBlockFactory transform, 
			IPipelineMonitor monitor, 
			IInScopeExecutor<IServiceProvider> executor, 
			CumulativeQueueBlockOptions options) : base(name, null)
		{
			this.name = name ?? throw new ArgumentNullException(nameof(name));
			transform = transform ?? throw new ArgumentNullException(nameof(transform));
			this.monitor = monitor ?? throw new ArgumentNullException(nameof(monitor));
			this.executor = executor ?? throw new ArgumentNullException(nameof(executor));

			if (transformMany == null)
				throw new ArgumentNullException(nameof(transformMany));
			if (cumulativeQueue == null)
				throw new ArgumentNullException(nameof(cumulativeQueue));
			if (options == null)
				throw new ArgumentNullException(nameof(options));

			// The identity transform lets the exit block take command arrays and emit each command
			// separately.
			exitPoint = transformMany.Build<IRepositoryCommand[], IRepositoryCommand>($"{name }: exit", x => x);
			queue = cumulativeQueue.Build<ITransactionMessage>($"{name }: queue", options);
			var handler = transform.Build<ITransactionMessage[], IRepositoryCommand[]>($"{name }: handler", HandleAsync);

			// Batches released by the queue are handled, and their executed commands are flattened
			// out by exitPoint.
			queue.LinkTo(handler);
			handler.LinkTo(exitPoint);

			// Every item entering CustomBlock is reported as accepted under this block-level info
			// before conversion; BuildEntryPoint later reports it again under the message's own
			// info.
			var customAccepted = new BlockInfo(this, $"{name }: entry", new object());
			block = new CustomBlock(messageBuilders, () => monitor.MessageAccepted(customAccepted));

			// All entry points feed this one queue, so their messages are batched together.
			new Link<ITransactionMessage>(block).To(queue);
		}

		/// <summary>
		/// Wraps the message factory so each built ITransactionMessage is reported as accepted with
		/// its own monitor info before it reaches the queue.
		/// </summary>
		private IPipelineBlockTarget<TMessage> BuildEntryPoint<TMessage, THandler>(Func<TMessage, AwaitableMessage, ITransactionMessage> transformer)
		{
			Func<TMessage, AwaitableMessage, ITransactionMessage> fn = (TMessage msg, AwaitableMessage awaitableMsg) => {
				var value = transformer(msg, awaitableMsg);
				monitor.MessageAccepted(value.InfoForMonitor);
				return value;
			};

			return new TransactionEntryPoint<TMessage>(block, messageBuilders, fn);
		}

		/// <summary>
		/// Runs the whole batch through ExecuteAsync under a retry policy set up with a count of 1.
		/// If that still fails, the fallback reprocesses the same messages one at a time with
		/// ExecuteByOneAsync and waits on its result. Output then holds only the commands of
		/// messages that succeeded.
		/// </summary>
		private Task<IRepositoryCommand[]> HandleAsync(ITransactionMessage[] messages)
		{
			var exceptions = new List<Exception>();

			var t = Retry<IRepositoryCommand[]>.On<Exception>(1, (exception, cnt) => exceptions.Add(exception))
				.Fallback<Exception>(x => ExecuteByOneAsync(messages).Result)
				.ExecuteAsync(() => ExecuteAsync(messages));
			return t;
		}

		/// <summary>
		/// Processes each message in its own service scope, so a failure affects only that message.
		/// Example: with three messages where the second throws, the result holds the executed
		/// commands of the first and third, and the second's exception callback is called.
		/// </summary>
		private async Task<IRepositoryCommand[]> ExecuteByOneAsync(ITransactionMessage[] messages)
		{
			var result = new List<IRepositoryCommand>();
			foreach (var message in messages)
			{
				Exception processedException = null;
				try
				{
					var value = await executor.ExecuteReadAsync(async serviceProvider =>
					{
						try
						{
							// On a miss, state stays null and the builder starts from nothing.
							StatesCache.TryGetValue(message.StateType, out var state);
							state = message.StateBuilder(serviceProvider, state, new[] { message });
							StatesCache[message.StateType] = state;

							var adapter = serviceProvider.GetRequiredService<IRepositoryAdapter>();
							var commands = (await message.HandleAsync(serviceProvider, state)).ToArray();

							return adapter.ExecuteCommands(commands).ToArray();
						}
						catch (Exception ex)
						{
							// Remembering the exception lets the outer catch skip reporting it a
							// second time.
							processedException = ex;
							monitor.MessageRaisedException(Info(message), ex);
							monitor.MessageRaisedException(message.InfoForMonitor, ex);
							throw;
						}
					});

					result.AddRange(value);
					monitor.MessageProcessed(message.InfoForMonitor);
				}
				catch (Exception ex)
				{
					// The next message of this type then rebuilds its state from null instead of
					// from the state left by this attempt.
					StatesCache.Remove(message.StateType);

					// Only exceptions not already reported inside the scope delegate are reported
					// here.
					if (!ReferenceEquals(processedException, ex))
					{
						monitor.MessageRaisedException(Info(message), ex);
						monitor.MessageRaisedException(message.InfoForMonitor, ex);
					}

					try
					{
						// Runs the entry point's handler and then completes the caller's awaiter
						// with this exception. A failure there is reported wrapped and does not
						// stop the loop.
						message.HandleException(ex);
					}
					catch (Exception innerException)
					{
						monitor.MessageRaisedException(Info(message), new InvalidOperationException("Unable to handle message exception", innerException));
					}
				}
			}

			return result.ToArray();
		}

		/// <summary>
		/// Groups messages by StateType and uses the first message's builder per group; each
		/// builder runs once with the cached state and the full batch. Example: A and C with state
		/// X and stateless B give groups X and NoState. X is built once, then A, B and C are
		/// handled in order with X, null and X. All their commands go to the adapter in one call.
		/// </summary>
		private async Task<IRepositoryCommand[]> ExecuteAsync(ITransactionMessage[] messages)
		{
			var currentStatesBuilders = messages
				.GroupBy(x => x.StateType)
				.ToDictionary(x => x.Key, x => x.First().StateBuilder);

			Exception processedException = null;
			try
			{
				var result = await executor.ExecuteReadAsync(async serviceProvider => 
				{
					try
					{
						foreach (var stateType in currentStatesBuilders.Keys)
						{
							StatesCache.TryGetValue(stateType, out var state);
							state = currentStatesBuilders[stateType].Invoke(serviceProvider, state, messages);
							StatesCache[stateType] = state;
						}

						var adapter = serviceProvider.GetRequiredService<IRepositoryAdapter>();

						var commands = new List<IRepositoryCommand>();
						foreach (var t in messages)
						{
							// Reads the value written just above, so every message in a group gets
							// the same state.
							var array = (await t.HandleAsync(serviceProvider, StatesCache[t.StateType])).ToArray();
							commands.AddRange(array);
						}

						return adapter.ExecuteCommands(commands.ToArray()).ToArray();
					}
					catch (Exception ex)
					{
						processedException = ex;
						monitor.MessageRaisedWarning(Info(messages), ex);
						throw;
					}
				});

				// Messages are reported processed only after the whole batch's commands have been
				// executed.
				foreach (var message in messages)
					monitor.MessageProcessed(message.InfoForMonitor);

				return result;
			}
			catch (Exception ex)
			{
				// Every state type in the batch is cleared, whether or not its builder had already
				// run.
				currentStatesBuilders.Keys.ToList().ForEach(key => StatesCache.Remove(key));
				if (!ReferenceEquals(processedException, ex))
					monitor.MessageRaisedWarning(Info(messages), ex);
				// Rethrowing hands the failure to the retry policy in HandleAsync, which leads to
				// the per-message fallback.
				throw;
			}
		}

		/// <summary>
		/// The handler gets state of type TState built through
		/// IMessageHandlerStateFactory&lt;TState&gt;. The optional callback receives the input and
		/// exception when its message fails during per-message processing.
		/// </summary>
		public IPipelineBlockTarget<TMessage> AddEntryPoint<TMessage, TState, THandler>(Action<TMessage, Exception> exceptionHandler = null) where THandler : IMessageHandler<TMessage, IEnumerable<IRepositoryCommand>, TState>
		{
			return BuildEntryPoint<TMessage, THandler>((x, awaitable) => new TransactionMessage<TMessage, TState, THandler>(x, HandleException(awaitable, exceptionHandler)));
		}

		private Action<TMessage, Exception> HandleException<TMessage>(AwaitableMessage awaiter, Action<TMessage, Exception> handler)
		{
			// A missing handler becomes a no-op so the wrapper below can always call it.
			handler ??= ((m, ex) => { });
			// The caller's handler runs first, then the awaiter is completed with the exception,
			// so a caller waiting on the message sees the failure. The awaiter is completed even
			// when the handler throws.
			return (m, ex) => { try { handler(m, ex); } finally { awaiter.Complete(ex); } };
		}

		/// <summary>
		/// Stateless variant: messages are grouped under NoState and the handler receives only the
		/// input.
		/// </summary>
		public IPipelineBlockTarget<TMessage> AddEntryPoint<TMessage, THandler>(Action<TMessage, Exception> exceptionHandler = null) where THandler : IMessageHandler<TMessage, IEnumerable<IRepositoryCommand>>
		{
			return BuildEntryPoint<TMessage, THandler>((x, awaitable) => new StatelessTransactionMessage<TMessage, THandler>(x, HandleException(awaitable, exceptionHandler)));
		}

		/// <summary>
		/// Shuts down only the queue; CustomBlock and the entry points are not completed here.
		/// </summary>
		public Task ShutDownAsync() => queue.ShutDownAsync();

		/// <summary>
		/// All links attach to exitPoint, so targets receive single executed commands, mapped and
		/// optionally filtered.
		/// </summary>
		public IDisposable LinkTo<TTarget>(IPipelineBlockTarget<TTarget> target, Func<IRepositoryCommand, TTarget> map, Predicate<IRepositoryCommand> predicate = null)
		{
			return exitPoint.LinkTo(target, map, predicate);
		}

		public IDisposable LinkTo(IPipelineBlockTarget<object> target, Predicate<IRepositoryCommand> predicate = null)
		{
			return LinkTo(target, x => x, predicate);
		}

		/// <summary>
		/// Passes only commands of type TTarget that satisfy the predicate, which accepts
		/// everything by default; the cast in the map relies on that type test.
		/// </summary>
		public IDisposable LinkTo<TTarget>(IPipelineBlockTarget<TTarget> target, Predicate<IRepositoryCommand> predicate = null) where TTarget : IRepositoryCommand
		{
			predicate = predicate ?? (x => true);
			return LinkTo(target, x => (TTarget)x, x => x is TTarget && predicate(x));
		}

		IDisposable IPipelineBlockSource<IRepositoryCommand>.LinkTo<TTarget>(IPipelineBlockTarget<TTarget> target, Predicate<IRepositoryCommand> predicate)
		{
			return exitPoint.LinkTo(target, predicate);
		}

		private class TransactionMessage<T, TState, THandler> : ITransactionMessage where THandler : IMessageHandler<T, IEnumerable<IRepositoryCommand>, TState>
		{
			private readonly T data;
			private readonly Action<T, Exception> exceptionHandler;
			
			/// <summary>
			/// Ignores the batch argument and builds the new state from the previous one through
			/// the registered factory.
			/// </summary>
			private static readonly Func<IServiceProvider, object, ITransactionMessage[], object> stateBuilder =
				(IServiceProvider provider, object state, ITransactionMessage[] messages) => 
					provider.GetRequiredService<IMessageHandlerStateFactory<TState>>().Build((TState)state);

			public Func<IServiceProvider, object, ITransactionMessage[], object> StateBuilder
				=> stateBuilder;

			public Type StateType => typeof(TState);

			public object Data => data;

			public BlockInfo InfoForMonitor { get; }

			public TransactionMessage(T data, Action<T, Exception> exceptionHandler)
			{
				this.data = data;
				this.exceptionHandler = exceptionHandler;

				// Monitor info names the handler type and carries the input.
				InfoForMonitor = new BlockInfo(GetType(), typeof(THandler).Name, data);
			}

			public Task<IEnumerable<IRepositoryCommand>> HandleAsync(IServiceProvider serviceProvider, object state)
			{
				var handler = serviceProvider.GetRequiredService<THandler>();
				return handler.HandleAsync(data, (TState)state);
			}

			public void HandleException(Exception ex)
			{
				exceptionHandler(data, ex);
			}

			/// <summary>
			/// A null input prints as None.
			/// </summary>
			public override string ToString()
			{
				return $"{data?.ToString() ?? "None"}";
			}
		}

		private class StatelessTransactionMessage<T, THandler> : ITransactionMessage where THandler : IMessageHandler<T, IEnumerable<IRepositoryCommand>>
		{
			private readonly T data;
			private readonly Action<T, Exception> exceptionHandler;
			private static readonly Func<IServiceProvider, object, ITransactionMessage[], object> stateBuilder =
				(IServiceProvider provider, object state, ITransactionMessage[] messages) => null;

			public Func<IServiceProvider, object, ITransactionMessage[], object> StateBuilder
				=> stateBuilder;

			/// <summary>
			/// Every stateless message shares this key, so all of them form one group in a batch.
			/// </summary>
			public Type StateType => typeof(NoState);

			public object Data => data;

			public BlockInfo InfoForMonitor { get; }

			public StatelessTransactionMessage(T data, Action<T, Exception> exceptionHandler)
			{
				this.data = data;
				this.exceptionHandler = exceptionHandler;

				InfoForMonitor = new BlockInfo(GetType(), typeof(THandler).Name, data);
			}

			public Task<IEnumerable<IRepositoryCommand>> HandleAsync(IServiceProvider serviceProvider, object state)
			{
				var handler = serviceProvider.GetRequiredService<THandler>();
				return handler.HandleAsync(data);
			}

			public void HandleException(Exception ex)
			{
				exceptionHandler(data, ex);
			}

			public override string ToString()
			{
				return $"{data?.ToString() ?? "None"}";
			}
		}

		/// <summary>
		/// Marker type used only as the StatesCache key for stateless messages.
		/// </summary>
		private class NoState
		{
		}

		/// <summary>
		/// Pairs an offered value with the object that offered it, so CustomBlock can pick the
		/// conversion registered for that source.
		/// </summary>
		public class MessageInfo
		{
			public object Source { get; set; }
			public object Msg { get; set; }
		}

		/// <summary>
		/// Sits before the queue: it accepts any object, wraps it with its source and converts it
		/// into an AwaitableMessage using the conversions in messageBuilders.
		/// </summary>
		private class CustomBlock : ITargetBlock<object>, ISourceBlock<AwaitableMessage>
		{
			private readonly TransformBlock<object, AwaitableMessage> block;

			public Task Completion => block.Completion;

			public void Complete()
			{
				block.Complete();
			}

			public void Fault(Exception exception)
			{
				// Faulting this block is not supported.
				throw new NotSupportedException();
			}

			/// <summary>
			/// Each offer is wrapped with its source before it reaches the inner block. When an
			/// entry point posts directly, the value is already a MessageInfo, and the outer source
			/// may be null.
			/// </summary>
			public DataflowMessageStatus OfferMessage(DataflowMessageHeader messageHeader, object messageValue, ISourceBlock<object> source, bool consumeToAccept)
			{
				var msg = new MessageInfo { Msg = messageValue, Source = source };
				return ((ITargetBlock<object>)block).OfferMessage(messageHeader, msg, source, consumeToAccept);
			}

			public IDisposable LinkTo(ITargetBlock<AwaitableMessage> target, DataflowLinkOptions linkOptions)
			{
				return block.LinkTo(target, linkOptions);
			}

			public AwaitableMessage ConsumeMessage(DataflowMessageHeader messageHeader, ITargetBlock<AwaitableMessage> target, out bool messageConsumed)
			{
				return ((ISourceBlock<AwaitableMessage>)block).ConsumeMessage(messageHeader, target, out messageConsumed);
			}

			public bool ReserveMessage(DataflowMessageHeader messageHeader, ITargetBlock<AwaitableMessage> target)
			{
				return ((ISourceBlock<AwaitableMessage>)block).ReserveMessage(messageHeader, target);
			}

			public void ReleaseReservation(DataflowMessageHeader messageHeader, ITargetBlock<AwaitableMessage> target)
			{
				((ISourceBlock<AwaitableMessage>)block).ReleaseReservation(messageHeader, target);
			}

			public CustomBlock(ConcurrentDictionary<object, LinkData> transforms, Action accepted)
			{
				// accepted runs for every item before conversion, and EnsureOrdered keeps
				// converted messages in arrival order.
				block = new TransformBlock<object, AwaitableMessage>(x =>
				{
					accepted();

					var processsed = (MessageInfo)x;

					// A null outer source means there is no source block, so the inner
					// MessageInfo, whose source is the entry point, is used.
					if (processsed.Source == null)
						processsed = (MessageInfo)processsed.Msg;


					if (transforms.TryGetValue(processsed.Source, out var data))
						return data.Get((AwaitableMessage)processsed.Msg)(processsed.Msg);

					// An unknown source has its private _source field read and looked up instead;
					// a hit is cached under the outer source. If neither is registered,
					// InvalidOperationException is thrown.
					var sourceFiled = processsed.Source.GetType().GetField("_source", BindingFlags.Instance | BindingFlags.NonPublic);
					var src = sourceFiled.GetValue(processsed.Source);

					if (transforms.TryGetValue(src, out var data2))
					{
						transforms.TryAdd(processsed.Source, data2);
						return data2.Get((AwaitableMessage)processsed.Msg)(processsed.Msg);
					}

					throw new InvalidOperationException();
				}, new ExecutionDataflowBlockOptions { EnsureOrdered = true });
			}
		}

		private class LinkData
		{
			private List<(Predicate<AwaitableMessage> Predicate, Func<object, AwaitableMessage> Transformation)> Transformations 
				= new List<(Predicate<AwaitableMessage> Predicate, Func<object, AwaitableMessage> Transformation)>();
			
			public LinkData(Predicate<AwaitableMessage> Predicate, Func<object, AwaitableMessage> Transformation)
			{
				Add(Predicate, Transformation);
			}

			public void Add(Predicate<AwaitableMessage> Predicate, Func<object, AwaitableMessage> Transformation)
			{
				Transformations.Add((Predicate, Transformation));
			}

			/// <summary>
			/// Returns the first conversion, in registration order, whose predicate accepts the
			/// message; with no match it throws InvalidOperationException.
			/// </summary>
			public Func<object, AwaitableMessage> Get(AwaitableMessage message)
			{
				foreach (var (Predicate, Transformation) in Transformations)
					if (Predicate(message))
						return Transformation;

				throw new InvalidOperationException();
			}
		}

		private class TransactionEntryPoint<T> : IPipelineBlockTarget<T>, IPipelineEntryPoint
		{
			private readonly CustomBlock queue;
			private readonly ConcurrentDictionary<object, LinkData> messageBuilders;
			private readonly Func<object, AwaitableMessage> transformer;

			/// <summary>
			/// Completes only when the message has been offered and its AwaitableMessage task has
			/// finished, so callers wait for the outcome as well as delivery.
			/// </summary>
			public Task HandleAsync(T input)
			{
				var transactionMsg = new AwaitableMessage(input);
				
				return Task.WhenAll(
					queue.SendAsync(new MessageInfo { Msg = transactionMsg, Source = this }),
					transactionMsg.Task);
			}

			/// <summary>
			/// Posts without waiting; the returned PipelineResult exposes the message's task.
			/// </summary>
			public PipelineResult Send(T input)
			{
				var transactionMsg = new AwaitableMessage(input);
				queue.Post(new MessageInfo { Msg = transactionMsg, Source = this });

				return new PipelineResult(transactionMsg.Task);
			}

			/// <summary>
			/// Registers the conversion under the link's source, guarded by the link's predicate
			/// and appended to any existing ones, then connects the link's end to CustomBlock.
			/// </summary>
			public IDisposable SetLink(Link<T> link)
			{
				var s = ((ILinkSource<T>)link).Source;
				var trans = new LinkData(link.Predicate, transformer);
				messageBuilders.AddOrUpdate(s, trans, (key, current) => { current.Add(link.Predicate, transformer); return current; });
				return link.SetEndPartOfLink(queue);
			}

			public Task ShutDownAsync()
			{
				// Entry points cannot be shut down; ShutDownAsync of the owning block shuts down
				// its queue.
				throw new NotSupportedException();
			}

			internal TransactionEntryPoint(
				CustomBlock queue, 
				ConcurrentDictionary<object, LinkData> messageBuilders, 
				Func<T, AwaitableMessage, ITransactionMessage> transformer)
			{
				this.queue = queue;
				this.messageBuilders = messageBuilders;
				// Builds the transaction message from the AwaitableMessage's data and the message
				// itself, then passes it to Continue, whose result CustomBlock emits.
				this.transformer = x =>
				{
					var msg = (AwaitableMessage)x;
					return msg.Continue(transformer((T)msg.Data, msg));
				};

				var trans = new LinkData(x => true, this.transformer);
				// The always-true predicate replaces any earlier entry for this instance, so its
				// direct sends always find exactly one conversion.
				this.messageBuilders.AddOrUpdate(this, trans, (key, current) => trans);
			}
		}

		/// <summary>
		/// Messages with equal StateType share one cached state. StateBuilder makes the next state
		/// from the previous one and the batch, and HandleException is called only on failure in
		/// per-message processing.
		/// </summary>
		public interface ITransactionMessage
		{
			object Data { get; }
			Type StateType { get; }
			Func<IServiceProvider, object, ITransactionMessage[], object> StateBuilder { get; }

			Task<IEnumerable<IRepositoryCommand>> HandleAsync(IServiceProvider serviceProvider, object state);
			void HandleException(Exception ex);

			BlockInfo InfoForMonitor { get; }
		}
	}
}
