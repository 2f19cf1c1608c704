namespace DORSANEX.Core;

public enum RuntimeState
{
    /// <summary>
    /// Default state before Start.
    /// </summary>
    None = 0,

    Started = 1
}
