/*
 * Three members starting at 1 (BulkLogged 2, Simple 3), so default(RecoveryModel) is 0, which
 * names no member.
 */
namespace Lanlafen.DORSANEX.Setup.MBALibrary
{
  public enum RecoveryModel
  {
    Full = 1,
    BulkLogged,
    Simple
  }
}
