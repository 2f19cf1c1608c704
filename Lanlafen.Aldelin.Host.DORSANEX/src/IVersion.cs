using Lanlafen.Orm.Weaving;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
	/// <summary>
	/// Versions change status only through SetVersionStatus, which rejects invalid combinations.
	/// </summary>
	[EntityInterface]
	public interface IVersion : IDPADomainObject
	{
		/// <summary>
		/// Клон данной версии по типу IdenticalTypesCast
		/// </summary>
		/// <returns></returns>
		IVersion GetVersionClone();

		/// <summary>
		/// The versioned object that owns this version.
		/// </summary>
		IVersionedObject Owner { get; }

		/// <summary>
		/// Статус текущей версии
		/// </summary>
		Status VersionStatus { get; }

		/// <summary>
		/// Номер версии
		/// </summary>
		int VersionNumber { get; }

		/// <summary>
		/// Меняет статус версии с запретом невалидных комбинаций
		/// </summary>
		/// <param name="newStatus"></param>
		void SetVersionStatus(Status newStatus);
	}
}
