/*
 * Carries a file's id, name and raw content bytes together.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public class FileViewModel
  {
    public long Id { get; set; }
    public string FileName { get; set; }
    public byte[] FileData { get; set; }
  }
}
