using DORSANEX.Core;
using System.Collections.Generic;
using Lanlafen.Orm.Linq;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Набор методов расширения для работы со статусами.
/// </summary>
public static class StatusExtension
{
	/// <summary>
	/// Archive has no entry, so nothing leaves Archive except to itself.
	/// </summary>
	private static readonly Dictionary<Status, Status[]> transitions = new()
	{
		{ Status.Development, new[] { Status.Development, Status.Product, Status.Archive } },
		{ Status.Product, new[] { Status.Product, Status.Archive } },
	};

	/// <summary>
	/// Проверить можно ли выполнить переход из <paramref name="from"/> в <paramref name="to"/>.
	/// </summary>
	/// <param name="from">Статус источник.</param>
	/// <param name="to">Статус назначения.</param>
	/// <returns> Можно ли выполнить переход from to.</returns>
	public static bool IsValidTransition(Status from, Status to)
	{
		// Every status may stay the same, Archive included.
		if (from == to)
		{
			return true;
		}

		// Any two statuses listed in the same row pass, so Product to Development is allowed
		// through the Development row.
		foreach (var transition in transitions)
		{
			// Guards a possible Archive key; the table has none now.
			if (transition.Key == Status.Archive)
			{
				continue;
			}

			foreach (var iFrom in transition.Value)
			{
				foreach (var iTo in transition.Value)
				{
					if (from == iFrom && to == iTo)
					{
						return true;
					}
				}
			}
		}

		// Reached for every pair not listed together in a row, e.g. Archive to Product.
		return false;
	}
}
