/*
 * Reads the SIK value from the ITNC control over TCP by sending the GetTncInputMode command and
 * reading the reply as ASCII text.
 */
using Lanlafen.DORSANEX.Protocols.Heidenhain.Commands;
using Lanlafen.DORSANEX.Protocols.Heidenhain.Extensions;

namespace Lanlafen.DORSANEX.Protocols.Heidenhain
{
   internal class VersionITNC : VersionBase
   {
      public override string GetSik()
      {
         // The send and receive are separate calls, so the reply read next must be the answer to
         // this command.
         machineInProcess.ActiveTcpClient.SendToDevice(TcpCommandManager.GetCommand(TcpMethod.GetTncInputMode).AssembledData);
         string s = machineInProcess.ActiveTcpClient.ReceiveFormattedProtocolData().Data.EncodeTo(System.Text.Encoding.ASCII);
         // The last character of the reply is dropped; an empty reply would make Remove throw.
         string value = s.Remove(s.Length - 1);

         return value;
      }

      internal VersionITNC(JHMachineInProcess machineInProcess)
         : base(machineInProcess)
      {
      }
   }
}
