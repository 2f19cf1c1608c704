/*
 * User models in two layers: IUserModel holds identity and profile fields, and IUserExtendedModel
 * adds memberships, logins, contacts and work centers on top of it.
 */
using System.Collections.Generic;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
	/// <summary>
	/// All four extended properties are nullable, so consumers must handle null for each of them.
	/// </summary>
	public interface IUserExtendedModel : IUserModel
	{
		public IEnumerable<GroupModel>? Memberships { get; set; }

		public UserLoginsViewModel? Logins { get; set; }

		public IEnumerable<ContactModel>? Contacts { get; set; }

		public IEnumerable<UserWorkCenterViewModel>? WorkCenters { get; set; }
	}

	[JsonExcludeTypeInfo]
	public interface IUserModel : IModelWithId
	{
		string? SID { get; set; }

		string? Name { get; set; }

		string? Patronymic { get; set; }

		string? Surname { get; set; }

		// Язык интерфейса пользователя в iso формате. Например: "ru", "ru-ru", "en", "pt-br"
		string? Language { get; set; }

		/// <summary>
		/// DisplayName and PersonnelNumber are declared non-nullable, unlike the name parts above
		/// them.
		/// </summary>
		string DisplayName { get; set; }

		string PersonnelNumber { get; set; }

		PositionBaseViewModel? Position { get; set; }

		bool Blocked { get; set; }

		bool IsSystemUser { get; set; }

		string? IdentityProvider { get; set; }
	}
}
