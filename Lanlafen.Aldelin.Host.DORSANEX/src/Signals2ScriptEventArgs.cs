using System;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Аргунментс для сигналов получаемых из скриптов
/// </summary>
public class Signals2ScriptEventArgs : EventArgs
{
    public object Sender { get; set; }
    public long TriggerId { get; set; }
    public object Obj { get; set; }

    /// <summary>
    /// Obj and Sender are formatted through their own ToString; a null value prints as empty.
    /// </summary>
    public override string ToString() => $"triggerId:{TriggerId} obj:{Obj} sender:{Sender}";
}
