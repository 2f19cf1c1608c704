/*
 * Minimal payload for a structural unit action, made up of an id, a name and a driver identifier.
 */
using System;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
	public interface IStructuralUnitActionDto
	{
		long Id { get; }
		string Name { get; }
		Guid DriverIdentifier { get; }
	}
}
