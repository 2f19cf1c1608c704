/*
 * On is 1 and Off is 2; a zeroed value is neither.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public enum SignalState
    {
      On = 1,
      Off = 2
    }
}
