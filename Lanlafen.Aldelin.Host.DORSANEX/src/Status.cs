/*
 * NotActive is 0, so an uninitialized Status reads as NotActive.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public enum Status
    {
      NotActive,
      Active
    }
}
