using System.Collections.Generic;
using Lanlafen.Orm.Weaving;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
	/// <summary>
	/// Owner of numbered versions, one of which is active.
	/// </summary>
	[EntityInterface]
	public interface IVersionedObject : IDPADomainObject
	{
		/// <summary>
		/// Вернуть количество версий
		/// </summary>
		/// <returns>Число версий</returns>
		int GetNextVersionNumber();

		/// <summary>
		/// Список версий
		/// </summary>
		IEnumerable<IVersion> Versions { get; }

		/// <summary>
		/// Возвращает активную версию
		/// </summary>
		/// <returns>Активная версия</returns>
		IVersion GetActiveVersion();
	}
}
