using System;
using System.Text;
using DORSANEX.Core;
using DORSANEX.Core.Localization;
using System.IO;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Thin wrapper over System.IO so file access can be replaced in tests.
/// </summary>
public class FileSystem : IFileSystem
{
  private readonly ILocalizationService<LocalizationResources> localizer;

  public FileSystem(ILocalizationService<LocalizationResources> localizer)
  {
    this.localizer = localizer;
  }

  /// <summary>
  /// Creates directory by specify path.
  /// </summary>
  /// <param name="path">Directory path where to create directory</param>
  public void CreateDirectory(string path)
  {
    Directory.CreateDirectory(path);
  }

  /// <summary>
  /// Determines whether the directory exists on the path.
  /// </summary>
  /// <param name="path">Directory path</param>
  /// <returns>True if direcotory exists, false otherwise</returns>
  public bool DirectoryExists(string path)
  {
    return Directory.Exists(path);
  }

  /// <summary>
  /// Gets the full path of all the files in a directory.
  /// </summary>
  /// <param name="path">Directory path</param>
  /// <returns>Array of strings, represents full paths of all the files</returns>
  public string[] GetFiles(string path)
  {
    return Directory.GetFiles(path);
  }

  /// <summary>
  /// Deletes file by specify path.
  /// </summary>
  /// <param name="sourceFileName">Path to file.</param>
  public void DeleteFile(string sourceFileName)
  {
    try
    {
      System.IO.File.Delete(sourceFileName);
    }
    catch (Exception ex)
    {
      // Any delete failure, including a missing directory or a locked file, is rethrown as
      // FieldAccessException with a localized message.
      throw new System.FieldAccessException(localizer.Translate("cannotDeleteFile0ErrorMessage1", sourceFileName, ex.Message));
    }
  }

  /// <summary>
  /// Writes a string to a file.
  /// </summary>
  /// <param name="path">The file to write to.</param>
  /// <param name="content">The string to write.</param>
  public void WriteAllText(string path, string content)
  {
    WriteAllText(path, content, global::DORSANEX.Core.Constants.DefaultEncoding);
  }

  /// <summary>
  /// Writes a string to a file with specified encoding.
  /// </summary>
  /// <param name="path">The file to write to.</param>
  /// <param name="content">The string to write.</param>
  /// <param name="encoding">Encoding of file content.</param>
  public void WriteAllText(string path, string content, Encoding encoding)
  {
    System.IO.File.WriteAllText(path, content, encoding);
  }

  /// <summary>
  /// Opens a text file, reads all lines of the file, and then closes the file.
  /// </summary>
  /// <param name="path">The file to open for reading.</param>
  /// <returns>File content </returns>
  public string ReadAllText(string path)
  {
    return ReadAllText(path, global::DORSANEX.Core.Constants.DefaultEncoding);
  }

  /// <summary>
  /// Opens a text file, reads all lines of the file with specified encoding, and then closes the file.
  /// </summary>
  /// <param name="path">The file to open for reading.</param>
  /// <param name="encoding">Encoding of the file content.</param>
  /// <returns></returns>
  public string ReadAllText(string path, Encoding encoding)
  {
    // A missing file gives a localized InvalidOperationException instead of FileNotFoundException.
    if (!System.IO.File.Exists(path))
      throw new InvalidOperationException(localizer.Translate("cannotOpenFile0", path));

    // The whole file is decoded with the given encoding.
    var fileContent = System.IO.File.ReadAllBytes(path);
    return encoding.GetString(fileContent);
  }

  public void MoveFile(string sourceFileName, string destFileName)
  {
    // Copy then delete rather than move: Copy throws if the destination exists, and a failed
    // delete leaves both files.
    System.IO.File.Copy(sourceFileName, destFileName);
    DeleteFile(sourceFileName);
  }

  public byte[] ReadAllBytes(string path)
  {
    return System.IO.File.ReadAllBytes(path);
  }

  public void WriteAllBytes(string path, byte[] data)
  {
    System.IO.File.WriteAllBytes(path, data);
  }

  public bool FileExists(string path)
  {
    return System.IO.File.Exists(path);
  }

  public Stream GetStream(string path)
  {
    return new FileStream(path, FileMode.Open, FileAccess.Read);
  }

  public void DeleteDirectory(string path)
  {
    // Recursive: removes all contents.
    Directory.Delete(path, true);
  }
}
