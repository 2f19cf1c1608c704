/*
 * Contract for a disposable unit of work exposing a session and entity creation.
 */
using System;
using Lanlafen.Orm;

namespace DORSANEX.Core.DO.Context;

public interface IDatabaseContext : IDisposable
{
	Session Session { get; }

	T BuildEntity<T>();
}
