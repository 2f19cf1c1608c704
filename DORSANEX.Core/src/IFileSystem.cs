/*
 * Puts file and directory operations behind one interface: creating, checking, listing, moving and
 * deleting, text reads and writes with an optional encoding, byte reads and writes, and opening a
 * stream.
 */
namespace DORSANEX.Core;

using System.IO;
using System.Text;

public interface IFileSystem
{
    void CreateDirectory(string path);
    bool DirectoryExists(string path);
    string[] GetFiles(string path);
    void DeleteFile(string path);
    void WriteAllText(string path, string content);
    void WriteAllText(string path, string content, Encoding encoding);
    string ReadAllText(string path);
    string ReadAllText(string path, Encoding encoding);

    void MoveFile(string sourceFileName, string destFileName);
    byte[] ReadAllBytes(string path);
    void WriteAllBytes(string path, byte[] data);
    bool FileExists(string path);
    Stream GetStream(string path);

    void DeleteDirectory(string path);
}
