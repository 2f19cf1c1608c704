/*
 * Answers the same four time queries as the TCP variant, but through the RPC interface
 * "ProcessData", calling it by method name. EncodeTimeInfo reads the hours and minutes straight
 * from fixed offsets in the reply, with no seconds conversion.
 */
using Lanlafen.DORSANEX.Protocols.Heidenhain.Client;
using Lanlafen.DORSANEX.Protocols.Heidenhain.Extensions;

namespace Lanlafen.DORSANEX.Protocols.Heidenhain
{
   internal class ProcessDataNCK : ProcessDataBase
   {
      /// <summary>
      /// The client is read from machineInProcess on every access, so a replaced active RPC client
      /// is picked up without rebuilding this object.
      /// </summary>
      private RpcClient rpcClient
      {
         get { return machineInProcess.ActiveRpcClient; }
      }

      private const string InterfaceName = "ProcessData";

      public override void GetNcUpTime(ref object pHours, ref object pMinutes)
      {
         EncodeTimeInfo(ref pHours, ref pMinutes, rpcClient.InterfaceManager.ExecuteRpcCommand(InterfaceName, "GetNcUpTime"));
      }

      public override void GetMachineUpTime(ref object pHours, ref object pMinutes)
      {
         EncodeTimeInfo(ref pHours, ref pMinutes, rpcClient.InterfaceManager.ExecuteRpcCommand(InterfaceName, "GetMachineUpTime"));
      }

      public override void GetMachineRunningTime(ref object pHours, ref object pMinutes)
      {
         EncodeTimeInfo(ref pHours, ref pMinutes, rpcClient.InterfaceManager.ExecuteRpcCommand(InterfaceName, "GetMachineRunningTime"));
      }

      public override void GetSpindleRunningTime(int timerId, ref object pHours, ref object pMinutes)
      {
         // No range check is made on the timer id here; it is sent in its byte-array form as the
         // call's argument.
         EncodeTimeInfo(ref pHours, ref pMinutes, rpcClient.InterfaceManager.ExecuteRpcCommand(InterfaceName, "GetSpindleRunningTime", timerId.ToByteArray()));
      }

      private void EncodeTimeInfo(ref object pHours, ref object pMinutes, Commands.RpcProtocolData rpcData)
      {
         // Hours come from the four bytes at offset 4 and minutes from offset 8; the first four
         // bytes are not read.
         pHours = rpcData.Data.BitConvertTo<int>(4, 4, false);
         pMinutes = rpcData.Data.BitConvertTo<int>(8, false);
      }

      internal ProcessDataNCK(JHMachineInProcess machineInProcess)
         : base(machineInProcess)
      {
      }
   }
}
