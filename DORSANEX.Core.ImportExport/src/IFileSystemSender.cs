/*
 * Contract for sending byte or string content under a file name within a folder.
 */
namespace DORSANEX.Core.ImportExport;

public interface IFileSystemSender
{
  void Send(string folderPath, string fileName, byte[] data);

  void Send(string folderPath, string fileName, string data);
}
