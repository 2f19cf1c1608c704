/*
 * Collects the control's software versions over TCP and leaves GetSik to each subclass.
 * GetVersionNcSoftware sends one GetVersion request per VersionType value up to 7, with the value
 * as extra data. Each reply that is not an error becomes a list entry tagged with its type.
 */
using System;
using Lanlafen.DORSANEX.Protocols.Heidenhain.Client;
using Lanlafen.DORSANEX.Protocols.Heidenhain.Commands;
using Lanlafen.DORSANEX.Protocols.Heidenhain.Extensions;

namespace Lanlafen.DORSANEX.Protocols.Heidenhain
{
   internal abstract class VersionBase : IVersionCommands
   {
      protected JHMachineInProcess machineInProcess;

      public abstract string GetSik();

      public virtual JHSoftwareVersionList GetVersionNcSoftware()
      {
         var versionList = new JHSoftwareVersionList();
         // Enum.GetValues returns values sorted by magnitude, so the break on the first value
         // above 7 skips all higher ones.
         foreach (byte versionRequested in Enum.GetValues(typeof(VersionType)))
         {
            if (versionRequested > 7)
            {
               break;
            }

            TcpProtocolData responseData;
            short errorCode;
            var result = machineInProcess.ActiveTcpClient.ProcessTcpRequestWithCheck(
               TcpCommandManager.GetCommandWithAdditionalData(TcpMethod.GetVersion, new[] { versionRequested })
                  .AssembledData, out responseData, out errorCode);
            // Requests that report ER are left out, so the list can have fewer entries than
            // requested types.
            if (result != Result.ER)
            {
               versionList.Add(new JHSoftwareVersion(
                  responseData.Data.EncodeTo(System.Text.Encoding.ASCII).Trim(new char[1]),
                  (VersionType)versionRequested));
            }
         }
         return versionList;
      }

      protected VersionBase(JHMachineInProcess machineInProcess)
      {
         this.machineInProcess = machineInProcess;
      }
   }
}
