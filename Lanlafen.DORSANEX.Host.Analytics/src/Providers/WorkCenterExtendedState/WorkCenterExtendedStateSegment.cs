/*
 * Immutable time segment that pairs a start and end instant with an extended machine state type;
 * each property is required and init-only, so all three must be set when the segment is created.
 */
using System;
using System.Diagnostics;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.DORSANEX.Host.Analytics.Providers.WorkCenterExtendedState
{
    [DebuggerDisplay("{DebuggerDisplay}")]
    public readonly struct WorkCenterExtendedStateSegment : ITimeSegment
    {
        /// <inheritdoc/>
        public required DateTimeOffset Start { get; init; }

        /// <inheritdoc/>
        public required DateTimeOffset End { get; init; }

        /// <summary>
        /// State <see cref="ExtendedMachineStateType"/>.
        /// </summary>
        public required ExtendedMachineStateType Type { get; init; }

        /// <summary>
        /// Both instants are converted to the local time zone for display only, so the debugger may
        /// show times that differ from the stored offsets.
        /// </summary>
        private string DebuggerDisplay => $"{Start.ToLocalTime()} - {End.ToLocalTime()}, {Type}";
    }
}
