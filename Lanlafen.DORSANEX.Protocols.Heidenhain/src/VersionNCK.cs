/*
 * Reads the SIK value from the NCK control through the RPC interface "Version", turning the reply
 * bytes into a string.
 */
using Lanlafen.DORSANEX.Protocols.Heidenhain.Client;
using Lanlafen.DORSANEX.Protocols.Heidenhain.Extensions;

namespace Lanlafen.DORSANEX.Protocols.Heidenhain
{
   internal class VersionNCK : VersionBase
   {
      private RpcClient rpcClient
      {
         get { return machineInProcess.ActiveRpcClient; }
      }

      public override string GetSik()
      {
         // The first four reply bytes are skipped, and the rest is cut into four-byte chunks that
         // ParseRpcStringByteStack turns into the string.
         return
            rpcClient.InterfaceManager.ParseRpcStringByteStack(
               rpcClient.InterfaceManager.ExecuteRpcCommand("Version", "GetSik").Data.SubArray(4).ToSubArraysStack(4));
      }

      internal VersionNCK(JHMachineInProcess machineInProcess)
         : base(machineInProcess)
      {
      }
   }
}
