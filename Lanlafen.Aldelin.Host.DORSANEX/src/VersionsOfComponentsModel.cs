using System.Linq;
using Lanlafen.DORSANEX.DorsanexClient;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// model with versions of host components
    /// </summary>
    public class VersionsOfComponentsModel
    {
        /// <summary>
        /// version of DORSANEX server
        /// </summary>
        public string DorsanexServerVersion { get;  set; }

        /// <summary>
        /// Single throws when no server has this id; a channel manager failure also throws, unlike
        /// ServerModel.
        /// </summary>
        public VersionsOfComponentsModel(long serverId, IDorsanexChannelManagerResolver serverManager)
        {
            var server = Query.Single<Server>(serverId); 

            IDorsanexChannelManager channelManager = serverManager.GetChannelManager(server.Name); 
            DorsanexServerVersion = channelManager.GetDorsanexServerVersion();
        }   
    }
}
