/*
 * Records a state change on a Signals2 state object, stamping the UTC time and a message; the
 * exception overload flattens the exception chain into a multi-line message.
 */
using System;
using System.Collections.Generic;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public static class Signals2ScriptExtensions
{
    public static void SetState(this Signals2StateDto item, Signals2State state, string message = null)
    {
        item.State = state;
        item.StateTime = DateTime.UtcNow;
        item.StateInfo = message;
    }

    public static void SetState(this Signals2Item item, Signals2State state, string message = null)
    {
        SetState(item.State, state, message);
    }

    public static void SetState(this Signals2Item item, Signals2State state, Exception ex)
    {
        var messages = new List<string>();
        var ignoreCurrentLevel = ex is AggregateException;
        FillErrorMessages(ex, messages, 0, ignoreCurrentLevel);

        var fullMessage = string.Join(Environment.NewLine, messages);
        SetState(item.State, state, fullMessage);
    }

    /// <summary>
    /// Walks the chain depth-first, one line per exception, tab-indented by depth. When
    /// ignoreCurrentLevel is set, an AggregateException's own message is skipped and its children
    /// stay at the same depth. Example: a top-level AggregateException holding A (inner B) and C
    /// yields the lines A, tab B, C.
    /// </summary>
    private static void FillErrorMessages(Exception ex, List<string> messages, int level = 0, bool ignoreCurrentLevel = false)
    {
        if (ex == null)
        {
            return;
        }

        if (!ignoreCurrentLevel)
        {
            var message = level == 0 ? ex.Message : new string('\t', level) + ex.Message;
            messages.Add(message);
        }

        var delta = ignoreCurrentLevel ? level : level + 1;

        if (ex is AggregateException agg)
        {
            foreach (var exc in agg.InnerExceptions)
            {
                FillErrorMessages(exc, messages, delta);
            }
        }
        else
        {
            FillErrorMessages(ex.InnerException, messages, delta);
        }
    }
}
