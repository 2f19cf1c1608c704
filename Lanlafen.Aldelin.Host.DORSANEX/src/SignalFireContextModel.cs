/*
 * Carries one signal fire: when it fired, a reason text, the events involved and the event that
 * caused it.
 */
using Lanlafen.DORSANEX.EventManager;
using System;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class SignalFireContextModel
{
    public long Id { get; set; }
    public DateTimeOffset FireTimeStamp { get; set; }
    public string ReasonString { get; set; }
    public EventInfoModel[] EventInfos { get; set; }
    public EventInfoModel ReasonEventInfo { get; set; }
}
