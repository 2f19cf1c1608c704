/*
 * A machine state span with a start, an optional end and a state type.
 */
using System;
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public interface IStateRecordModel
    {
        DateTimeOffset StartDate { get; }
        DateTimeOffset? EndDate { get; }

        MachineStateType Type { get; }
    }
}
