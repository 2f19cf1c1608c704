/*
 * Log file access for the server, drivers and transports: lists log files and returns them as
 * zipped or single-file transfer responses, and reacts to a driver being uninstalled.
 */
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.DORSANEX.Common
{
  public interface ILoggerManager
  {
    /// <summary>
    /// deleteLogFiles selects whether the driver's log files are removed as part of the uninstall.
    /// </summary>
    void OnUninstallDriver(DorsanexDriverType dorsanexDriverType, System.Guid driverIdentitifer, bool deleteLogFiles);
    LogFile[] GetServerLogList();
    LogFile[] GetDriverLogList(System.Guid driverIdentifier);
    LogFile[] GetTransportLogList(System.Guid transportIdentifier);
    DataTransferResponse GetServerZipLogs();
    DataTransferResponse GetDriverZipLogs(System.Guid driverIdentifier);
    DataTransferResponse GetTransportZipLogs(System.Guid transportIdentifier);
    DataTransferResponse GetFileLog(string logFileName);
    DataTransferResponse GetFileZipLog(string logFileName);
    DataTransferResponse GetAllZipLog();
  }
}
