namespace Lanlafen.DORSANEX.Common;

/// <summary>
/// Processor state enumeration
/// </summary>
public enum ProcessorState
{
    /// <summary>
    /// Processor is waiting for the action to complete.
    /// This means it was not even started, or it has completed its job
    /// and is waiting for <see cref="IProcessor.Stop"/> to leave the waiting loop.
    /// </summary>
    Idle,
    
    /// <summary>
    /// Processor is busy, so it may be not performing its action at the moment,
    /// but it knows that it will do the job and is controlling the process itself.
    /// </summary>
    Running,
    
    /// <summary>
    /// Processor knows that it is asked to stop as soon as possible.
    /// It also indicates that it is ready to execute only one iteration more, and already started it,
    /// so requests for a duplicate iteration could be discarded.
    /// </summary>
    Stopped
}
