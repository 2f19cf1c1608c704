/*
 * Ok is 0 and the default; the three Error states take 1 to 3.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public enum Signals2State
  {
    Ok,

    ErrorCompile,

    ErrorRunning,

    ErrorWorking
  }
}
