/*
 * Extension methods that record a state change on a Signals2 item: the new state, the current UTC
 * time and an optional message. The exception overload flattens an exception tree into one
 * message, one line per exception, with tab indentation for depth.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;

public static class Signals2ScriptExtensions
{
    public static void SetState(this Signals2StateDto item, Signals2State state, string message = null)
    {
        item.State = state;
        item.StateTime = DateTime.UtcNow;
        item.StateInfo = message;
    }

    /// <summary>
    /// Delegates to the DTO overload on item.State, so the item's state object must not be null.
    /// </summary>
    public static void SetState(this Signals2Item item, Signals2State state, string message = null)
    {
        SetState(item.State, state, message);
    }

    public static void SetState(this Signals2Item item, Signals2State state, Exception ex)
    {
        var messages = new List<string>();
        // A top-level AggregateException is only a wrapper, so its own message is skipped and its
        // inner exceptions start at indent level 0.
        var ignoreCurrentLevel = ex is AggregateException;
        FillErrorMessages(ex, messages, ignoreCurrentLevel: ignoreCurrentLevel);
        SetState(item.State, state, string.Join(Environment.NewLine, messages));
    }

    /// <summary>
    /// Walks the tree depth-first. For example, an AggregateException holding
    /// InvalidOperationException "A" with inner IOException "B" yields "A" and then "\tB". A plain
    /// exception "X" with inner "Y" yields "X" and then "\tY".
    /// </summary>
    private static void FillErrorMessages(Exception ex, List<string> messages, int level = 0, bool ignoreCurrentLevel = false)
    {
        if (ex == null)
        {
            return;
        }

        if (!ignoreCurrentLevel)
        {
            var exceptionMessage = level == 0 ? ex.Message : new string('\t', level) + ex.Message;
            messages.Add(exceptionMessage);
        }

        // When the current level was skipped, its children take its level, so skipping never
        // leaves an indentation gap.
        var childLevel = ignoreCurrentLevel ? level : level + 1;

        if (ex is AggregateException aggex)
        {
            foreach (Exception aggregensInnerException in aggex.InnerExceptions)
            {
                // Nested AggregateExceptions below the top are not skipped: their own message is
                // listed and their children go one level deeper.
                FillErrorMessages(aggregensInnerException, messages, childLevel);
            }
        }
        else
        {
            FillErrorMessages(ex.InnerException, messages, childLevel);
        }
    }
}
