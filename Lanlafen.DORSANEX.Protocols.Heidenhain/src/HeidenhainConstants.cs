/*
 * Default RPC and TCP port numbers and a default PLC password string.
 */
namespace Lanlafen.DORSANEX.Protocols.Heidenhain
{
    public class HeidenhainConstants
    {
        public const ushort DefaultRpcPort = 19003;
        public const ushort DefaultTcpPort = 19000;
        public const string DefaultPlcPassword = "807667";
    }
}
