/*
 * Builds a tree node for one server state under a given server. The node id is the state's GUID as
 * text, the caption is the resource string looked up by the state's name, and the node type is
 * ServerState.
 */
using System;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class ServerStateDorsanexTreeViewModel : BaseDorsanexTreeViewModel
    {
        /// <summary>
        /// Идентификатор состояния.
        /// </summary>
        public Guid StateIdentifier { get; set; }

        /// <summary>
        /// Флаг, определяемый, есть ли у элемента дочерние элементы.
        /// </summary>
        public bool HasItems { get; set; }

        public ServerStateDorsanexTreeViewModel(string serverName, long serverId, StateConfigurationInfo stateConfigurationInfo) : 
            base(
                    stateConfigurationInfo.StateIdentifier.ToString(),
                    ResourceManager.GetString(stateConfigurationInfo.Name),
                    Types.ServerState,
                    serverName,
                    serverId
                )
        {
            // The GUID is kept as a Guid alongside the string form passed to the base. HasItems
            // starts false, so every new state node begins as a leaf.
            StateIdentifier = stateConfigurationInfo.StateIdentifier;
            HasItems = false;
        }
    }
}
