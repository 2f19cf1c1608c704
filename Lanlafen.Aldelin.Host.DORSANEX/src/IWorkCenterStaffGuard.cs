using DORSANEX.Core.DO;
using System;
using Lanlafen.Orm;
using Lanlafen.Orm.Linq;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
	/// <summary>
	/// Checks staff roles on work centers at a given moment.
	/// </summary>
	public interface IWorkCenterStaffGuard
	{
		/// <summary>
		/// Выбрасывает исключение, если пользователь не имеет требуемой роли у переданного
		/// на выбранный момент времени станка.
		/// Лучше использовать в случае одного станка. В случае множества станков лучше
		/// воспользоваться методом <see cref="GetAccessibleWorkCenterIds"/> для определения доступных однократно.
		/// </summary>
		/// <param name="userSid">Идентификатор пользователя.</param>
		/// <param name="workCenterId">Идентификатор рабочего центра.</param>
		/// <param name="role">Роль пользователя.</param>
		/// <param name="timestamp">Момент времени.</param>
		/// <param name="strict">Если <see langword="false"/>, то состав станка не проверяется.</param>
		/// <exception cref="NoAccessException">Недостаточно прав пользователя.</exception>
		void EnsureHasRoleForWorkCenter(string userSid, long workCenterId, EquipmentStaffRole role, DateTimeOffset timestamp, bool strict = false);

		/// <summary>
		/// Определяет все рабочие центры, где указанный пользователь имеет указанную роль
		/// на выбранный момент времени (без учёта архивных станков).
		/// </summary>
		/// <param name="userSid"></param>
		/// <param name="role"></param>
		/// <param name="timestamp"></param>
		/// <param name="strict">Если <see langword="false"/>, то состав станка не проверяется.</param>
		/// <returns></returns>
		long[] GetAccessibleWorkCenterIds(string userSid, EquipmentStaffRole role, DateTimeOffset timestamp, bool strict);
	}
}
