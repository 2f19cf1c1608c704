using System;
using System.Threading;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
	/// <summary>
	/// Base for compiled user scripts; disposing releases the script.
	/// </summary>
	public interface ISignals2ScriptBase : IDisposable
	{
		/// <summary>
		/// Идентификатор скрипта в БД
		/// </summary>
		long Id { get; set; }

		/// <summary>
		/// Токен отмены для контроля работы скрипта при ошибках, изменении состояния обработчика...
		/// </summary>
		CancellationToken CancellationToken { get; set; }
	}
}
