using Lanlafen.Aldelin.Host.Base;
using System;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// model of server for display on forms
    /// </summary>
    public class ServerModel
    {
        /// <summary>
        /// server id  
        /// </summary>
        public long Id { get; set; }

        /// <summary>
        /// server name
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// server host name
        /// </summary>
        public string HostName { get; set; }

        /// <summary>
        /// server port
        /// </summary>
        public uint? Port { get; set; }

        /// <summary>
        /// server channel type
        /// </summary>
        public ChannelType ChannelType { get; set; }

        /// <summary>
        /// server has errors
        /// </summary>
        public bool HasErrors { get; set; }

        /// <summary>
        /// server errors list
        /// </summary>
        public string ServerErrors { get; set; }

        /// <summary>
        /// Id of connection between dorsanex host and dorsanex server
        /// </summary>
        public string ConnectionId { get; set; }

        /// <summary>
        /// Версия DORSANEX Сервера
        /// </summary>
        public string DorsanexServerVersion { get; set; }
        
        public ServerModel() { }

        /// <summary>
        /// Builds the display model; connection problems are shown through HasErrors and
        /// ServerErrors instead of being thrown.
        /// </summary>
        public ServerModel(Server server, ServerManager serverManager)
        {
            Id = server.Id;
            Name = server.Name;
            HostName = server.HostName;
            Port = server.Port;
            HasErrors = false;
            ChannelType = server.ChannelType;

            try
            {
                // The channel manager is fetched even for inactive servers, so a failed lookup is
                // reported as an error as well.
                var channelManager = serverManager.GetChannelManager(server.Name);
                // The version is asked for only from active servers; others show the localized
                // "Undefined" text.
                if (serverManager.ServerIsActive(server.Name))                    
                    DorsanexServerVersion = channelManager.GetDorsanexServerVersion();
                else
                    DorsanexServerVersion = ResourceManager.GetString("Undefined");
                    
            }
            catch (Exception ex)
            {
                HasErrors = true;
                // Errors are appended to existing text, with a leading space.
                ServerErrors = $"{ServerErrors} {ex.Message}";
            }
        }
    }
}
