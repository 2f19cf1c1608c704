/*
 * Program bytes returned by a download, tagged with their file format. A raw byte array converts
 * implicitly into an instance marked as plain text.
 */
using Newtonsoft.Json;
using NJsonSchema.NewtonsoftJson.Converters;


namespace Lanlafen.DORSANEX.Contracts;

public class DownloadProgramResponseInfo
{
  public FileFormat Format { get; set; }

  public byte[] Data { get; set; }

  public static implicit operator DownloadProgramResponseInfo(byte[] data)
  {
    return new DownloadProgramResponseInfo() {Data = data, Format = FileFormat.PlainText};
  }
}
