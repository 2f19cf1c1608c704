/*
 * Builds the runtime dataflow graph for one equipment id. Basic values become data sources fed by
 * polling fetch tasks queued on the API source. Derived values become data sources fed by TPL
 * Dataflow function blocks built from their transformation tree. A derived source subscribes to
 * its argument sources for the requested range and pushes each argument's intervals into the
 * matching function-block input, and the results are appended as frames. Storage writes pass
 * through a shared resource-usage barrier. RunDefaultAsync sets the start time that later fetch
 * subscriptions are clamped to, and StopAsync cancels the shared token and completes the basic
 * sources.
 */
using DORSANEX.Kpi.Configuration;
using DORSANEX.Kpi.Runtime.Compilation;
using DORSANEX.Kpi.Runtime.Dataflow.Primitives;
using DORSANEX.Kpi.Runtime.Util;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using System.Threading.Tasks.Dataflow;

namespace DORSANEX.Kpi.Runtime.Dataflow;

/// <summary>
/// Factory delegates, called with a configuration and the equipment id, that supply the store and
/// history-request handlers for each created data source.
/// </summary>
public class DataSourceBlockFabricProps
{
    public StoreHandlerFabric<BasicValueConfiguration> CreateBasicValueStoreHandler;
    public StoreHandlerFabric<DerivedValueConfiguration> CreateDerivedValueStoreHandler;
    public RequestHandlerFabric<BasicValueConfiguration> CreateBasicValueRequestHistoryHandler;
    public RequestHandlerFabric<DerivedValueConfiguration> CreateDerivedValueRequestHistoryHandler;
}
public class DataSourceBlockFabric : NodeFabric<DataSourceBlock, DataSourceTransformationBase>
{
    private readonly IApiSource apiSource;
    private readonly long equipmentId;
    private readonly DataSourceBlockFabricProps props;
    private readonly CancellationTokenSource tokenSource;
    public ILoggerFactory LoggerFactory { get; set; } = NullLoggerFactory.Instance;

    /// <summary>
    /// Sources whose configuration has Save set, both basic and derived; RunDefaultAsync subscribes
    /// each of them over the run range.
    /// </summary>
    private List<DataSource<DateTimeOffset, IntervalDataFrame>> savedValues = new();
    /// <summary>
    /// Basic-value sources only, since they are the ones fed by fetch tasks; StopAsync completes
    /// each of them.
    /// </summary>
    private List<DataSource<DateTimeOffset, IntervalDataFrame>> origins = new();
    private readonly ResourceUsageBarrier resourceUsageBarrier = new();

    /// <summary>
    /// Stays MinValue until RunDefaultAsync runs, so subscriptions made before then are not
    /// clamped.
    /// </summary>
    private DateTimeOffset startTime = DateTimeOffset.MinValue;
    public DataSourceBlockFabric(IApiSource apiSource, long equipmentId, DataSourceBlockFabricProps props, CancellationTokenSource tokenSource)
    {
        this.apiSource = apiSource;
        this.equipmentId = equipmentId;
        this.props = props;
        this.tokenSource = tokenSource;
    }

    /// <summary>
    /// Copied onto every FetchingTask created by this fabric.
    /// </summary>
    public object? Tag { get; set; }

    public override DataSourceBlock CreateBasicValueNode(BasicValueConfiguration basicValue)
    {
        Logger.LogInformation("Creating basic value node {name}", basicValue.Name);

        // Declared before the initializer because the DataFetched handler captures ds and calls it
        // once the source exists.
        DataSource<DateTimeOffset, IntervalDataFrame>? ds = null;

        var fetchLogger = LoggerFactory?.CreateLogger<FetchingTask>();
        var storeHandler = GetStoreHandler(basicValue);

        ds = new DataSource<DateTimeOffset, IntervalDataFrame>(IntervalsDataFrameOperations.Instance)
        {
            Tag = basicValue.Name,
            Logger = LoggerFactory.CreateLogger<DataSource<DateTimeOffset, IntervalDataFrame>>(),
            RequestHistoryData = props.CreateBasicValueRequestHistoryHandler(basicValue, equipmentId),
            StoreHistoryData = basicValue.Save ? storeHandler : NullStorage(storeHandler, basicValue.Name),
            SubscribeToOrigin = range =>
            {
                var subscriptionStart = range.Start < startTime ? startTime : range.Start;
                FetchingTask fetchTask = new()
                {
                    BasicValueConfiguration = basicValue,
                    OnIteration = () => Task.Delay(basicValue.PollingInterval),
                    EquipmentId = equipmentId,
                    Start = subscriptionStart,
                    End = range.End,
                    CancellationToken = tokenSource.Token,
                    Tag = Tag
                };
                fetchTask.DataFetched += intervals =>
                {
                    // A completed batch carries no data to add; it only ends the source.
                    if (intervals.Completed)
                    {
                        fetchLogger.LogTrace("Basic value {name} equipment={equipmentId} completed", basicValue.Name, equipmentId);
                        ds.Complete();
                        return;
                    }

                    fetchLogger.LogTrace("Basic value {name} equipment={equipmentId} fetched {count} intervals", basicValue.Name, equipmentId, intervals.Intervals.Length);
                    ds.AddFrames([IntervalDataFrame.Create(intervals.Intervals)]);
                };

                fetchLogger.LogTrace("Adding fetch task for {name} equipment={equipmentId} originalRange={originalRange} subscriptionStart={subscriptionStart}.", basicValue.Name, equipmentId, range, subscriptionStart);
                apiSource.AddTask(fetchTask);
            }
        };
        // Every basic source is tracked in origins, but only saved ones in savedValues.
        if (basicValue.Save)
            savedValues.Add(ds);
        origins.Add(ds);

        return new DataSourceBlock {
            source = ds,
            tag = (basicValue.Name, equipmentId)
        };
    }

    public override DataSourceBlock CreateDerivedValueNode(DerivedValueConfiguration derivedValue, DataSourceTransformationBase transformation, DataSourceBlock[] arguments)
    {
        // Void propagates: if the transformation or any argument is the Void sentinel (compared by
        // reference), no blocks are built and nothing is tracked.
        if (transformation == DataSourceTransformationBase.Void || arguments.Any(a => a == DataSourceBlock.Void))
            return DataSourceBlock.Void;

        Logger.LogInformation("Creating derived value node {name} = {definition}. Arguments tags [{tags}]", derivedValue.Name, derivedValue.GetDefinition(equipmentId), arguments.Select(a => a.tag));

        var functionBlock = CreateFunctionBlock(transformation, arguments);
        var ds = CreateDataSource(derivedValue, arguments, functionBlock);
        Connect(functionBlock, ds);

        if (derivedValue.Save)
            savedValues.Add(ds);

        return new DataSourceBlock
        {
            source = ds,
            tag = (derivedValue.Name, equipmentId)
        };
    }

    /// <summary>
    /// Builds the transformation tree, which fills inputs with the argument targets registered
    /// under each name. It then exposes one target per DataSourceBlock argument, in argument order,
    /// so that index i in Arguments matches arguments[i] in CreateDataSource.
    /// </summary>
    private IFunctionBlock<double, double> CreateFunctionBlock(DataSourceTransformationBase transformation, DataSourceBlock[] arguments)
    {
        Dictionary<string, List<ITargetBlock<Interval<double>[]>>> inputs = new();
        var functionBlock = CreateFunctionBlock(transformation, inputs);

        return new ComplexFunctionBlock<double, double>
        {
            Arguments = arguments.Select(a => GetFunctionBlockSource(a, inputs)).ToArray(),
            Result = functionBlock.Result
        };

        static ITargetBlock<Interval<double>[]> GetFunctionBlockSource(DataSourceBlock a, Dictionary<string, List<ITargetBlock<Interval<double>[]>>> inputs)
        {
            // Throws KeyNotFoundException if the argument's name was never registered while the
            // tree was built.
            var left = inputs[a.tag.Item1];
            // The same name can feed several inputs, so one posted array is broadcast to every
            // target registered for it, with completion propagated.
            var broadcast = new BroadcastBlock<Interval<double>[]>(b => b);
            left.ForEach(input => broadcast.LinkTo(input, new DataflowLinkOptions { PropagateCompletion = true }));
            return broadcast;
        }
    }

    private DataSource<DateTimeOffset, IntervalDataFrame> CreateDataSource(DerivedValueConfiguration derivedValue, DataSourceBlock[] arguments, IFunctionBlock<double, double> functionBlock)
    {
        var logger = LoggerFactory.CreateLogger<DataSource<DateTimeOffset, IntervalDataFrame>>();

        var storageHandler = GetStorageHandler(derivedValue);
        return new DataSource<DateTimeOffset, IntervalDataFrame>(IntervalsDataFrameOperations.Instance)
        {
            Tag = derivedValue.Name,
            Logger = logger,
            RequestHistoryData = props.CreateDerivedValueRequestHistoryHandler(derivedValue, equipmentId),
            StoreHistoryData = derivedValue.Save ? storageHandler : NullStorage(storageHandler, derivedValue.Name),
            SubscribeToOrigin = range =>
            {
                logger.LogTrace("Subscribing value {name} equipmentId={equipmentId} to arguments for range={range}", derivedValue.Name, equipmentId, range);
                for (int i = 0; i < arguments.Length; i++)
                {
                    // The for loop shares one i across iterations; without this copy, every
                    // callback would read i == arguments.Length and index out of range.
                    var iClosure = i;
                    arguments[iClosure].source.Subscribe(
                        range,
                        v =>
                        {
                            // Forwards each argument's frame intervals to the function-block input
                            // at the same index; completing the argument completes only that
                            // input.
                            functionBlock.Arguments[iClosure].Post(v.Intervals);
                        },
                        () =>
                        {
                            functionBlock.Arguments[iClosure].Complete();
                        },
                        derivedValue.Name,
                        true);
                }
            }
        };
    }

    /// <summary>
    /// Sets the clamp time first, so fetch tasks started by the subscriptions below begin no
    /// earlier than start.
    /// </summary>
    public Task<bool[]> RunDefaultAsync(DateTimeOffset start, DateTimeOffset end)
    {
        var cancelToken = tokenSource.Token;
        startTime = start;
        var tasks = savedValues.Select(saved =>
        {
            TaskCompletionSource<bool> tcs = new();
            // Cancelling the shared token resolves each completion source, as does the saved
            // source's completion callback.
            cancelToken.Register(() => tcs.TrySetResult(true));
            saved.Subscribe(new Range<DateTimeOffset>(start, end), frames =>
            {
                // A frame that reaches or passes the run end marks that saved value as done.
                if (frames.Range.End >= end)
                {
                    tcs.TrySetResult(true);
                }
            }, () => tcs.TrySetResult(true), "DataSourceBlockFabric", false);
            return tcs.Task;
        }).ToArray();

        return Task.FromResult<bool[]>([]);
    }

    /// <summary>
    /// Cancels the shared token used by fetch tasks and run registrations, then completes every
    /// basic source, then waits for the barrier to cancel outstanding storage work.
    /// </summary>
    public Task StopAsync()
    {
        tokenSource.Cancel();
        origins.ForEach(s => s.Complete());

        return resourceUsageBarrier.CancelAsync();
    }

    /// <summary>
    /// Maps a transformation to its function block, recursing into nested transformations with the
    /// same inputs dictionary so that all name registrations of a tree collect in one place.
    /// Unknown transformation kinds throw NotSupportedException.
    /// </summary>
    private IFunctionBlock<double, double> CreateFunctionBlock(DataSourceTransformationBase transformation, Dictionary<string, List<ITargetBlock<Interval<double>[]>>> inputs)
    {
        IFunctionBlock<double, double> functionBlock = transformation switch
        {
            // Unary operations
            DataSourceTransformation dst when dst.ArgumentsCount == 1 => new IntervalFunctionBlock<double, double>(dst.GetUnaryFunction()),
            DataSourceTransformation dst when dst.ArgumentsCount == 2 => new IntervalFunctionBlock<double, double>(dst.GetBinaryFunction()),
            DataSourceTransformation dst => new IntervalFunctionBlock<double, double>(dst.GetMultiArgFunction(), transformation.ArgumentsCount),

            WinAvgTransform wat =>
                new WindowFunctionBlock<double, double>(
                    data =>
                    {
                        // Time-weighted average over the window. Example: value 2 for 1 h and 5
                        // for 3 h gives sum 17 and time 4, so 4.25. A total duration of zero
                        // yields NaN.
                        double time = 0;
                        double sum = 0;
                        foreach (var f in data)
                        {
                            var duration = f.Duration().TotalHours;
                            if (duration < 0)
                                throw new Exception($"Negative interval duration: Start={f.Start}, End={f.End}");
                            time += duration;
                            sum += f.Value * duration;
                        }

                        return Math.Abs(time) > double.Epsilon ? sum / time : double.NaN;
                    },
                    wat.WidthSeconds,
                    wat.StepSeconds,
                    CreateFunctionBlock(wat.Arguments[0].Map<DataSourceTransformationBase>(_ => null!, b => b), inputs),
                    double.IsNaN,
                    double.NaN),

            WinMinTransform wmt =>
                new WindowFunctionBlock<double, double>(
                    data => data.Min(interval => interval.Value),
                    wmt.WidthSeconds,
                    wmt.StepSeconds,
                    CreateFunctionBlock(wmt.Arguments[0].Map<DataSourceTransformationBase>(_ => null!, b => b), inputs),
                    double.IsNaN,
                    double.NaN),

            WinMaxTransform wmt =>
                new WindowFunctionBlock<double, double>(
                    data => data.Max(interval => interval.Value),
                    wmt.WidthSeconds,
                    wmt.StepSeconds,
                    CreateFunctionBlock(wmt.Arguments[0].Map<DataSourceTransformationBase>(_ => null!, b => b), inputs),
                    double.IsNaN,
                    double.NaN),

            DataSourceDiffTransformation dsd =>
                new DiffFunctionBlock<double>(
                    CreateFunctionBlock(dsd.Arguments[0].Map<DataSourceTransformationBase>(_ => null!, b => b), inputs),
                    dsd.Overflow,
                    dsd.IdleMinutesTimeout is { } value ? value * 60 : null),

            DataSourceGateTransformation dsg => new GateBlock<double, double>(
                    CreateFunctionBlock(dsg.Arguments[0].Map<DataSourceTransformationBase>(_ => null!, b => b), inputs),
                    GateCondition,
                    default,
                    dsg.MinDuration,
                    dsg.MaxDuration),

            _ => throw new NotSupportedException()
        };

        // Only blocks that implement ILoggable get a logger, with a category named after the
        // block's concrete type.
        if (functionBlock is ILoggable loggable)
            loggable.Logger = LoggerFactory.CreateLogger(functionBlock.GetType());
        
        // Only plain DataSourceTransformation arguments are wired here: a name registers this
        // block's input under that name, and a nested transformation is built and linked in with
        // completion propagation.
        if (transformation is DataSourceTransformation dsft)
        {
            for (var argIndex = 0; argIndex < dsft.Arguments.Length; argIndex++)
            {
                dsft.Arguments[argIndex].Switch(
                    name =>
                    {
                        if (!inputs.TryGetValue(name, out var inputX))
                        {
                            // The first use of a name creates its list; later uses of the same
                            // name append to it, which produces the fan-out handled by the
                            // broadcast.
                            inputX = inputs[name] = [];
                        }

                        inputX.Add(functionBlock.Arguments[argIndex]);
                    },
                    bv => CreateFunctionBlock(bv, inputs).Result.LinkTo(
                        functionBlock.Arguments[argIndex],
                        new DataflowLinkOptions { PropagateCompletion = true }));
            }
        }

        return functionBlock;
    }

    /// <summary>
    /// Zero fails the gate, NaN is ignored, and any other value, including negatives and
    /// infinities, passes.
    /// </summary>
    private static ConditionResult GateCondition(double arg)
    {
        if (arg == 0)
            return ConditionResult.Fail;
        if (double.IsNaN(arg))
            return ConditionResult.Ignore;
        return ConditionResult.Pass;
    }

    /// <summary>
    /// Each result array is added to the source as one frame, and when the action block finishes
    /// the source is completed too.
    /// </summary>
    private static void Connect(IFunctionBlock<double, double> functionBlock, DataSource<DateTimeOffset, IntervalDataFrame> ds)
    {
        var computationStoreBlock = new ActionBlock<Interval<double>[]>(
            intervals => ds.AddFrames([IntervalDataFrame.Create(intervals)]));
        computationStoreBlock.Completion.ContinueWith(_ => ds.Complete());

        functionBlock.Result.LinkWithCompletionTo(computationStoreBlock);
    }

    /// <summary>
    /// Creates a new logger on each access and falls back to a null logger if there is no factory.
    /// </summary>
    private ILogger Logger => LoggerFactory?.CreateLogger<ConfigurationRuntime>() ?? NullLogger<ConfigurationRuntime>.Instance;

    /// <summary>
    /// Replaces real storage with one NaN interval spanning from the first interval of the first
    /// non-empty frame to the end of the last interval of the last non-empty frame. Example: frames
    /// [], [10:00–10:05] and [10:05–10:10] store NaN over 10:00–10:10. If every frame is empty,
    /// nothing is stored.
    /// </summary>
    private Func<IntervalDataFrame[], Task> NullStorage(Func<IntervalDataFrame[], Task> storageHandler, string name)
    {
        return frames =>
            {
                Logger.LogTrace("Ignoring storage of dataframes for {tag}", name);
                DateTimeOffset? start = null;
                for(var i = 0; i < frames.Length && start == null; i++)
                {
                    if (frames[i].Intervals.Any())
                    {
                        start = frames[i].Intervals[0].Start;
                    }
                }
                DateTimeOffset? end = null;
                for (var i = frames.Length - 1; i >= 0 && end == null; i--)
                {
                    if (frames[i].Intervals.Any())
                    {
                        end = frames[i].Intervals.Last().End;
                    }
                }
                if (start != null)
                {
                    return storageHandler(
                    [
                        IntervalDataFrame.Create(
                        [
                            new Interval<double>(start!.Value, end, double.NaN)]
                        )
                    ]);
                }

                return Task.CompletedTask;
            };
    }
    private Func<IntervalDataFrame[], Task> GetStorageHandler(DerivedValueConfiguration derivedValue) 
        => WrapWithBarrier(props.CreateDerivedValueStoreHandler(derivedValue, equipmentId));
    private Func<IntervalDataFrame[], Task> GetStoreHandler(BasicValueConfiguration basicValue)
        => WrapWithBarrier(props.CreateBasicValueStoreHandler(basicValue, equipmentId));

    /// <summary>
    /// Runs the handler through the shared barrier. t starts out completed, so if the barrier does
    /// not run the action the caller still gets a finished task.
    /// </summary>
    private Func<IntervalDataFrame[], Task> WrapWithBarrier(Func<IntervalDataFrame[], Task> handler)
    {
        return frame =>
        {
            var t = Task.CompletedTask;
            resourceUsageBarrier.Exec(() => t = handler(frame));
            return t;
        };
    }
}
