using System;
using System.Threading.Tasks;

namespace Lanlafen.Aldelin.Host.Base.TaskRunner;

/// <summary>
///     Base class of the task for the task <see cref="TaskRunner" />.
/// </summary>
public abstract class TaskBase
{
    /// <summary>
    /// Backing field, so every assignment through Status can raise onStatusChanged.
    /// </summary>
    private TaskStatus status;
        
    /// <summary>
    ///     Gets the date the task was created 
    /// </summary>
    public DateTimeOffset CreatingDate
    {
        get; private set;
    }

    /// <summary>
    ///     Gets the identifier of task.
    /// </summary>
    public int Id
    {
        get; internal set;
    }

    /// <summary>
    ///     Gets or sets the task status.
    /// </summary>
    public TaskStatus Status
    {
        get => status;
        internal set
        {
            // The value is stored before the callback runs, so the handler reads the new status.
            // The callback fires on every set, even when the value is unchanged.
            status = value;
            onStatusChanged?.Invoke(this);
        }
    }

    /// <summary>
    ///     Gets the exception if <see cref="Status">Status = TaskStatus.Error</see>.
    /// </summary>
    public Exception Exception
    {
        get; internal set;
    }

    /// <summary>
    ///     Gets the completion date of the task.
    /// </summary>
    public DateTimeOffset? CompleteDate
    {
        get; internal set;
    }

    /// <summary>
    ///     Gets the cancel date of the task.
    /// </summary>
    public DateTimeOffset? CancelDate
    {
        get; internal set;
    }

    /// <summary>
    ///     Gets or sets a time point when task was placed in queue or execution has been started.
    /// </summary>
    internal long TimeStamp
    {
        // Stopwatch ticks, not a date. It is set when the task is queued, then overwritten when
        // the run starts.
        get; set;
    }

    /// <summary>
    ///     Gets the execution time of queued task in milliseconds.
    /// </summary>
    public long InQueueTime
    {
        get; internal set;
    }

    /// <summary>
    ///     Gets the execution time of task in milliseconds.
    /// </summary>
    public long RunningTime
    {
        get; internal set;
    }

    /// <summary>
    ///     Gets or sets the information.
    /// </summary>
    public string Info
    {
        get; set;
    }

    /// <summary>
    ///     Gets user data for current task.
    /// </summary>
    public object CustomData
    {
        get; private set;
    }

    public object Context { get; private set; }

    /// <summary>
    ///     Initializes a new instance of the <see cref="TaskBase" /> class.
    /// </summary>
    protected TaskBase()
    {
        // Set only here. TaskRunner cleanup measures a task's age from this date, and a rerun
        // keeps it.
        CreatingDate = DateTimeOffset.Now;
    }

    /// <summary>
    ///     Initializes a new instance of the <see cref="TaskBase" /> class.
    /// </summary>
    /// <param name="onStatusChanged">The notification delegate of task status changed.</param>
    /// <param name="customData">User data for the task.</param>
    /// <param name="context">Logged user id</param>
    protected TaskBase(Action<TaskBase> onStatusChanged, object customData, object context)
        : this()
    {
        this.onStatusChanged = onStatusChanged;
        CustomData = customData;
        Context = context;
    }

    /// <summary>
    /// Null when the parameterless constructor is used, which the null-conditional call in Status
    /// allows.
    /// </summary>
    protected readonly Action<TaskBase> onStatusChanged;

    /// <summary>
    ///     Execution task handler.
    /// </summary>
    public abstract Task ExecuteAsync();
}
