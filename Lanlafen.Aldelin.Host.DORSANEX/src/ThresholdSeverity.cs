/*
 * Six levels numbered 0 to 5 in declaration order; Undefined is zero.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public enum ThresholdSeverity
  {
    Undefined,

    Information,

    Warning,

    Average,

    High,

    Disaster
  }
}
