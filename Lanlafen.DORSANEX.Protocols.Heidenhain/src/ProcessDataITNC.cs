/*
 * Reads the control's NC uptime, machine uptime, machine running time and spindle running time
 * over the TCP client, and turns each reply into whole hours and minutes. Each public method picks
 * a prebuilt command and hands its assembled bytes to GetAndEncodeTimeInfo. That helper sends the
 * command, rejects any reply whose type is not S_RI, and splits the returned seconds count.
 * Spindle time differs in that it builds its own R_RI command from a copy of the template data,
 * adjusted for the requested timer.
 */
using System;
using Lanlafen.DORSANEX.Protocols.Heidenhain.Commands;
using Lanlafen.DORSANEX.Protocols.Heidenhain.Extensions;

namespace Lanlafen.DORSANEX.Protocols.Heidenhain
{
   internal class ProcessDataITNC : ProcessDataBase
   {
      internal ProcessDataITNC(JHMachineInProcess machineInProcess)
         : base(machineInProcess)
      {
      }

      public override void GetNcUpTime(ref object pHours, ref object pMinutes)
      {
         GetAndEncodeTimeInfo(TcpCommandManager.GetCommand(TcpMethod.GetNcUpTime).AssembledData, ref pHours, ref pMinutes);
      }

      public override void GetMachineUpTime(ref object pHours, ref object pMinutes)
      {
         GetAndEncodeTimeInfo(TcpCommandManager.GetCommand(TcpMethod.GetMachineUpTime).AssembledData, ref pHours, ref pMinutes);
      }

      public override void GetSpindleRunningTime(int timerId, ref object pHours, ref object pMinutes)
      {
         // Valid timer ids are 0 through 12 inclusive; anything else is rejected before any bytes
         // are sent.
         if (timerId < 0 || timerId > 12)
         {
            throw new ArgumentException("'timerId' value can not be negative and more then 12");
         }

         // The template bytes are cloned so that adding the timer id does not alter the shared
         // command held by TcpCommandManager.
         byte[] data = (byte[])TcpCommandManager.GetCommand(TcpMethod.GetSpindleRunningTime).Data.Clone();
         // The timer id is added to the second data byte, so timer 0 sends the template unchanged.
         data[1] += Convert.ToByte(timerId);
         GetAndEncodeTimeInfo(
            new TcpCommandTemplate(TcpCommandType.R_RI).GetCommandWithAdditionalData(data).AssembledData, ref pHours,
            ref pMinutes);
      }

      public override void GetMachineRunningTime(ref object pHours, ref object pMinutes)
      {
         GetAndEncodeTimeInfo(TcpCommandManager.GetCommand(TcpMethod.GetMachineRunningTime).AssembledData, ref pHours, ref pMinutes);
      }

      private void GetAndEncodeTimeInfo(byte[] commandBytes, ref object pHours, ref object pMinutes)
      {
         var data = machineInProcess.ActiveTcpClient.ProcessTcpRequest(commandBytes);
         // Any reply type other than S_RI is surfaced as an exception carrying the whole reply.
         if (data.DataType.EncodeTo(System.Text.Encoding.ASCII) != "S_RI")
         {
            throw new HeidenhainExternalException(data);
         }

         int seconds = Extensions.ByteArrayExtensions.BitConvertTo<int>(data.Data, false);

         // Integer division drops the leftover seconds. For example, 7384 seconds gives 2 hours
         // and 7384/60 - 120 = 3 minutes.
         int hours = seconds/(60*60);
         pMinutes = (seconds/60) - hours*60;
         pHours = hours;
      }
   }
}
