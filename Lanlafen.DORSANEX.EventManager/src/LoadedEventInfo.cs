/*
 * Adds a settable Guid driver identifier to the inherited event information.
 */
using System;
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.DORSANEX.EventManager;

public class LoadedEventInfo : EventInfo
{
    public Guid DriverIdentifier { get; set; }
}
