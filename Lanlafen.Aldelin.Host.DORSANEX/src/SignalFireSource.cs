/*
 * Values start at 1, so a default zero matches neither member.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public enum SignalFireSource
    {
      EventInfo = 1,
      Timer = 2
    }
}
