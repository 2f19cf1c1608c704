namespace DORSANEX.Core;

public enum RuntimeState
{
    /// <summary>
    /// Default state before Start.
    /// </summary>
    None = 0,
    NotStarted = None,

    Started = 1,
    Running = Started,

    /// <summary>
    /// Set by services that tell a stopped run from one never started.
    /// </summary>
    Stopped = 2
}
