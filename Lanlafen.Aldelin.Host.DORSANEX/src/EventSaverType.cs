namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Represents the possible types of event savers used by the probing agent (impulse server module).
    /// </summary>
    public enum EventSaverType
    {
        /// <summary>
        /// Represents the shared saver update type (saves all events to a file, which could be shared).
        /// </summary>
        Shared = 0,

        /// <summary>
        /// Represents a message event saver type (saves only message events with a new date format).
        /// </summary>
        Message = 1,

        /// <summary>
        /// Represents a feed rate event saver type (saves feed rate events with 3-digit afterpoint ratio settings).
        /// </summary>
        FeedRate = 2
    }
}
