/*
 * Holds media entries as a string array plus a string-keyed map of byte contents.
 */
using System.Collections.Generic;

namespace DORSANEX.Core.ImportExport;
public interface IMediaFilesContainerXml
{
  string[] MediaFiles { get; set; }

  Dictionary<string, byte[]> MediaFilesBody { get; set; }
}
