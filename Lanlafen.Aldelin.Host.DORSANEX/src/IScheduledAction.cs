/*
 * Declares an action run against a record id: callers first ask for a start delay, then try
 * execution, and each call reports through an out double the delay before the next confirmation.
 */
using System;
using System.Threading;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
	public interface IScheduledAction<TIdentifier>
	{
		bool TryGetStartDelayTime(TIdentifier programRecordId, out double delayBeforeNextConfirmation);

		bool TryExecute(TIdentifier programRecordId, DateTimeOffset currentTime, out double delayBeforeNextConfirmation, CancellationToken cancellationToken = default(CancellationToken));

		bool ShouldBeCalledAtTheEnd { get; }
	}
}
