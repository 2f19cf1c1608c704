/*
 * Registers structural unit actions and lets callers subscribe to them by concrete DTO type T.
 */
using System;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
	public interface IStructuralUnitNotifier
	{
		IDisposable Subscribe<T>(Action<T> action) where T : IStructuralUnitActionDto;
		void Register(IStructuralUnitActionDto action);
	}
}
