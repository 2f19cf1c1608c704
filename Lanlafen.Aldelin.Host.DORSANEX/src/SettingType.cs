namespace Lanlafen.Aldelin.Host.DORSANEX
{
	/// <summary>
	/// Тип настройки
	/// </summary>
	public enum SettingType
	{
		/// <summary>
		/// Числовое
		/// </summary>
		Number = 1,

		/// <summary>
		/// Строковое
		/// </summary>
		String = 2,

		/// <summary>
		/// Логическое
		/// </summary>
		Boolean = 3,

		/// <summary>
		/// Пароль
		/// </summary>
		Password = 4,

		/// <summary>
		/// TimeSpan
		/// </summary>
		TimeSpan = 5,

		/// <summary>
		/// Перечень
		/// </summary>
		Enum = 6
	}
}
