/*
 * Carries a file's name together with its raw bytes.
 */
namespace Lanlafen.DORSANEX.Contracts;

public class DataTransferResponse
{
  public string FileName { get; set; }

  public byte[] Data { get; set; }
}
