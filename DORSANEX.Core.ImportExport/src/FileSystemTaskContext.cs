/*
 * Carries the path of the task file through task processing, so the file source can later move
 * that file or name its answer after it.
 */
namespace DORSANEX.Core.ImportExport
{
  /// <inheritdoc />
  public class FileSystemTaskContext : ITaskContext
  {
    /// <summary>
    /// Имя файла задачи
    /// </summary>
    public string FileName { get; }

    public FileSystemTaskContext(string fileName)
    {
      FileName = fileName;
    }

    /// <inheritdoc />
    public override string ToString()
    {
      return $"Task file name: {FileName}";
    }
  }
}
