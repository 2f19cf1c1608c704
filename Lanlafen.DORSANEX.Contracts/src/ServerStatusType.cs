/*
 * Server status values; Offline is zero, so an unset value reads as Offline.
 */
namespace Lanlafen.DORSANEX.Contracts;

public enum ServerStatusType
{
  Offline,
  Online
}
