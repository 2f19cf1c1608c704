/*
 * Publishes shift target change DTOs, and each subscriber supplies a filter predicate along with a
 * handler.
 */
using System;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
	public interface IShiftTargetNotificationService
	{
		IDisposable Subscribe(Func<ShiftTargetChangedDto, bool> filter, Action<ShiftTargetChangedDto> action);
		void Register(ShiftTargetChangedDto action);
	}
}
