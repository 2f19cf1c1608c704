/*
 * Works out where an uploaded program is written. For network folders it resolves ProgramName
 * against Folder, either as a filesystem path or as an absolute URI, and refuses any result that
 * leaves the folder. Otherwise it builds the target by plain text substitution or by
 * concatenation.
 */
using System;
using System.IO;


namespace Lanlafen.DORSANEX.Contracts;

public class UploadProgramRequestInfo
{
  public byte[] ProgramData { get; set; }

  public ProgramInfo ProgramInfo { get; set; }

  public string Folder { get; set; }

  public bool IsNetworkFolder { get; set; }

  public bool ClearNetworkFolder { get; set; }

  public string GetFullPath()
  {
    if (string.IsNullOrWhiteSpace(ProgramInfo.ProgramName)) {
      throw new Exception("Empty program name");
    }

    if (IsNetworkFolder) {
      if (string.IsNullOrWhiteSpace(Folder)) {
        // With no folder, the name itself must be a fully qualified path or an absolute URI. A
        // relative name is refused.
        if (Path.IsPathFullyQualified(ProgramInfo.ProgramName)) {
          return Path.GetFullPath(ProgramInfo.ProgramName);
        }

        if (Uri.TryCreate(ProgramInfo.ProgramName, UriKind.Absolute, out var uri)) {
          return uri.AbsoluteUri;
        }
        throw new Exception($"Invalid path '{ProgramInfo.ProgramName}'. Expected absolute uri or fully qualified path");
      }

      if (Path.IsPathFullyQualified(Folder)) {
        const string exceptionMessage = "Resulting path escapes the specified folder.";
        var normalizedFolder = Path.GetFullPath(Folder);
        // Example: Folder "C:\Progs" with name "..\x.nc" resolves to "C:\x.nc". The relative path
        // is then "..\x.nc", so the name is refused. A name rooted on another drive yields a fully
        // qualified relative path and is refused as well.
        var finalPath = Path.GetFullPath(ProgramInfo.ProgramName, Folder);
        var relativePath = Path.GetRelativePath(normalizedFolder, finalPath);
        if (relativePath == ".." || relativePath.StartsWith($"..{Path.DirectorySeparatorChar}") || Path.IsPathFullyQualified(relativePath)) {
          throw new Exception(exceptionMessage);
        }

        return finalPath;
      }

      if (Uri.TryCreate(Folder, UriKind.Absolute, out var baseUri)) {
        const string exceptionMessage = "Resulting URI escapes the specified folder.";
        if (!baseUri.AbsoluteUri.EndsWith("/")) {
          baseUri = new Uri(baseUri.AbsoluteUri + "/");
        }

        var finalUri = new Uri(baseUri, ProgramInfo.ProgramName);
        // The relative form is unescaped so that the comparison sees literal dots. IsBaseOf also
        // catches names that change the scheme or host.
        var relativePath = Uri.UnescapeDataString(baseUri.MakeRelativeUri(finalUri).ToString());
        if (relativePath == ".." || relativePath.StartsWith("../", StringComparison.Ordinal) || !baseUri.IsBaseOf(finalUri)) {
          throw new Exception(exceptionMessage);
        }

        return finalUri.AbsoluteUri;
      }
      throw new Exception($"Invalid path '{Folder}'. Expected absolute uri or fully qualified folder");
    } else {
      // Example: Folder "\\srv\{0}.nc" and name "P1" give "\\srv\P1.nc".
      if (!string.IsNullOrEmpty(Folder) && Folder.IndexOf("{0}", StringComparison.InvariantCultureIgnoreCase) > -1) {
        return Folder.Replace("{0}", ProgramInfo.ProgramName);
      }

      // The folder is prefixed exactly as given, so it must end with its own separator: "D:\prog\"
      // plus "P1" gives "D:\prog\P1". A null or empty folder yields just the name.
      return Folder + ProgramInfo.ProgramName;
    }
  }
}
