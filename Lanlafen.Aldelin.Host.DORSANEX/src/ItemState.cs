/*
 * Abstract base holding an id, an owner and subclass-defined period state values.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public abstract class ItemState
  {
    public long Id { get; set; }
    public long Owner { get; set; }
    public abstract double[] StatesInPeriod { get; protected set; }
  }
}
