/*
 * On 1, Off 2, Undefined 3, Delayed 4; zero matches none, so Undefined is not the default here.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public enum TriggerState
  {
    On = 1,
    Off = 2,
    Undefined = 3,
    Delayed = 4
  }
}
