/*
 * Wraps an IFileSystem in a SessionBound object, exposing it through a read-only property set at
 * construction.
 */
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Base;
using DORSANEX.Core;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class FileSystemContext : SessionBound
{
  public IFileSystem FileSystem { get; }

  public FileSystemContext(IFileSystem fileSystem)
  {
    FileSystem = fileSystem;
  }
}
