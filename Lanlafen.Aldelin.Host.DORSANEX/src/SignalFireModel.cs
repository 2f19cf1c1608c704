/*
 * Summarises one signal fire for display. The time of the causing event is optional.
 */
using System;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class SignalFireModel
{
    public long Id { get; set; }
    public DateTimeOffset FireTimeStamp { get; set; }
    public DateTimeOffset? EventTimeStamp { get; set; }
    public string EquipmentName { get; set; }
    public string Reason { get; set; }
}
