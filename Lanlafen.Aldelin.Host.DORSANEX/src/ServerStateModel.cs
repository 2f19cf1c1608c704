using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Содержит краткое описание состояния сервера для контроллера ServerState.
    /// </summary>
    public class ServerStateModel
    {
        /// <summary>
        /// Имя сервера.
        /// </summary>
        public string ServerName { get; set; }

        /// <summary>
        /// Конфигурация состояния.
        /// </summary>
        public StateConfigurationInfo StateConfigurationInfo { get; set; }

        /// <summary>
        /// Создает экземпляр <see cref="ServerStateModel"/>.
        /// </summary>
        /// <param name="stateConfigurationInfo">Конфигурация состояния.</param>
        public ServerStateModel(StateConfigurationInfo stateConfigurationInfo)
        {
            // ServerName is not set here and stays null until assigned.
            this.StateConfigurationInfo = stateConfigurationInfo;
        }

        /// <summary>
        /// Parameterless constructor leaves both properties null.
        /// </summary>
        public ServerStateModel() { }
    }
}
