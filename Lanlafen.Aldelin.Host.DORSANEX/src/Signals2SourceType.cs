/*
 * Four sources numbered 0 to 3; Db, as zero, is the default.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public enum Signals2SourceType
  {
    Db,
    Url,
    Git,
    File
  }
}
