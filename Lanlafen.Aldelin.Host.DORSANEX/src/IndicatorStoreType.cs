using System;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
	/// <summary>
	/// Тип хранилища для значений индикаторов
	/// </summary>
	[Flags]
	public enum IndicatorStoreType
	{
		/// <summary>
		/// Никуда
		/// </summary>
		None = 0,

		/// <summary>
		/// Просто в память
		/// </summary>
		Memory = 1,

		/// <summary>
		/// В файл на хост контроллера
		/// </summary>
		LogToFileSystem = 4,
	}
}
