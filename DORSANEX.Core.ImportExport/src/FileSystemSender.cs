/*
 * Writes a byte array or a string to a file named fileName inside folderPath through the injected
 * IFileSystem. It first creates the folder when DirectoryExists reports it missing. The two Send
 * overloads take the same steps and differ only in the final write call.
 */
using System.IO;

namespace DORSANEX.Core.ImportExport;

public class FileSystemSender : IFileSystemSender
{
    private readonly IFileSystem fileSystem;

    public FileSystemSender(IFileSystem fileSystem)
    {
        this.fileSystem = fileSystem;
    }

    public void Send(string folderPath, string fileName, byte[] data)
    {
        if (!fileSystem.DirectoryExists(folderPath))
        {
            fileSystem.CreateDirectory(folderPath);
        }

        string filePath = Path.Combine(folderPath, fileName);

        fileSystem.WriteAllBytes(filePath, data);
    }

    public void Send(string folderPath, string fileName, string data)
    {
        if (!fileSystem.DirectoryExists(folderPath))
        {
            fileSystem.CreateDirectory(folderPath);
        }

        string filePath = Path.Combine(folderPath, fileName);

        fileSystem.WriteAllText(filePath, data);
    }
}
