using System;
using System.Threading.Tasks;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Триггер: обеспечивает старт и остановку обработчика (пишет и читает в БД: последнее состояние, время запуска), отслеживает ситуацию.
    /// </summary>
    public interface ISignals2TriggerBase : ISignals2ScriptBase
    {

		/// <summary>
		/// Raised when the handler should run.
		/// </summary>
		event Action<Signals2ScriptEventArgs> OnHandler;
		/// <summary>
		/// Raised when the script fails.
		/// </summary>
		event Action<Signals2ScriptEventArgs> OnError;

        /// <summary>
        /// Запустить триггер и обработчик, сообщить планировщику о необходимости записать в БД значение состояния обработчика
        /// </summary>
        Task StartAsync();

        /// <summary>
        /// Остановить триггер и обработчик, сообщить планировщику о необходимости записать в БД значение состояния обработчика
        /// </summary>
        Task StopAsync();
    }
}
