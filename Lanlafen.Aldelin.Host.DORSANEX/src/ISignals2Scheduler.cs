using System.Collections.Generic;
using System.Threading.Tasks;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
	/// <summary>
	/// Manages the lifecycle of user scripts; every call needs both the id and the script type.
	/// </summary>
	public interface ISignals2Scheduler : System.IDisposable
	{
		/// <summary>
		/// Meant to be called before any other member.
		/// </summary>
		Task InitializeAsync();
		
		Task StartAsync(long id, Signals2Type type);
		
		Task StopAsync(long id, Signals2Type type);
		
		/// <summary>
		/// Compiles the script without starting it.
		/// </summary>
		Task CompileAsync(long id, Signals2Type type);

		/// <summary>
		/// Loads the stored script, adds it or replaces it, and returns its current data.
		/// </summary>
		Task<Signals2GeneralDto> AddOrUpdateAsync(long id, Signals2Type type);

		Task DeleteAsync(long id, Signals2Type type);

		/// <summary>
		/// Получить все скрипты
		/// </summary>
		IEnumerable<Signals2GeneralDto> GetItems(Signals2Type type);

		/// <summary>
		/// Получить скрипт
		/// </summary>
		/// <param name="id">Идентификатор скрипта в БД</param>
		Signals2GeneralDto GetItem(long id, Signals2Type type);

		/// <summary>
		/// Обработчик запущен?
		/// </summary>
		bool IsWork(long id, Signals2Type type);

		/// <summary>
		/// The compile state shared by the common scripts.
		/// </summary>
		Signals2StateDto StateCommonScripts { get; }

		/// <summary>
		/// Rebuilds the common scripts that the other scripts use.
		/// </summary>
		Task ReCompileCommonScriptsAsync();
	}
}
