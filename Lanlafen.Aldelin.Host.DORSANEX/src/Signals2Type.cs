/*
 * CommonScript 0 (default), Handler 1, Trigger 2; reordering members renumbers them.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public enum Signals2Type
  {
    CommonScript,

    Handler,

    Trigger
  }
}
