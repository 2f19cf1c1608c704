using System;
using System.Collections.Generic;
using Lanlafen.DORSANEX.EventManager;

namespace DORSANEX.Adapter.Core.EventTransform.Prepare;

/// <summary>
/// Event preparation strategy
/// </summary>
public interface IPreparationStrategy
{
	/// <summary>
	/// Perform typified preparation
	/// </summary>
	/// <param name="sourceEvent">Source event</param>
	/// <returns>Event to perform, <b>null</b> if preparation is unable</returns>
	IEnumerable<EventInfo> Prepare(EventInfo sourceEvent);
	/// <summary>
	/// Prepareble type
	/// </summary>
	Type PreparableType { get; }
}

/// <summary>
/// Event preparation strategy
/// </summary>
public interface IPreparationStrategy<in T> where T : EventInfo
{
	/// <summary>
	/// Perform typified preparation
	/// </summary>
	/// <param name="sourceEvent">Source event</param>
	/// <returns>Event to perform, <b>null</b> if preparation is unable</returns>
	IEnumerable<EventInfo> Prepare(T sourceEvent);
}

/// <summary>
/// Base class for all preparation strategies
/// </summary>
/// <typeparam name="T">Type than can be proccesed by current instance</typeparam>
public abstract class PreparationStrategy<T> : IPreparationStrategy<T>, IPreparationStrategy where T : EventInfo
{
	/// <inheritdoc />
	public abstract IEnumerable<EventInfo> Prepare(T sourceEvent);

	/// <inheritdoc />
	IEnumerable<EventInfo> IPreparationStrategy.Prepare(EventInfo sourceEvent)
	{
		// The cast throws InvalidCastException when the event is not a T; callers are expected to
		// route by PreparableType first.
		return Prepare((T)sourceEvent);
	}

	/// <inheritdoc />
	public Type PreparableType => typeof(T);
}
