/*
 * Places to look up a certificate, either an X509 store or a directory; Undefined is zero.
 */
namespace Lanlafen.DORSANEX.Contracts;

public enum StoreType
{
  Undefined,
  X509Store,
  Directory
}
