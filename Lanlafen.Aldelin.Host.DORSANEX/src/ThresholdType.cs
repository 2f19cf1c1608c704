/*
 * Upper 0, Lower 1, Nominal 2; an uninitialized value reads as Upper.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public enum ThresholdType
  {
    Upper,

    Lower,

    Nominal
  }
}
