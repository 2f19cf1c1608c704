namespace Lanlafen.Aldelin.Host.DORSANEX
{
	/// <summary>
	/// Flat user data that UserMapper fills from a host user; PersonnelNumber and Position stay
	/// empty there, as a host user carries neither.
	/// </summary>
	public class DorsanexUserData
	{
		public long Id { get; set; }

		public string Name { get; set; }

		public string Patronymic { get; set; }

		public string Surname { get; set; }

		/// <summary>
		/// The user as shown, the display name.
		/// </summary>
		public string User { get; set; }

		public string DisplayName { get; set; }

		public string PersonnelNumber { get; set; }

		public string Position { get; set; }
	}
}
