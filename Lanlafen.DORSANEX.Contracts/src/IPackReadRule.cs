/*
 * Contract for read rules that report whether they can go in one pack with another rule; the
 * target defaults to null.
 */
namespace Lanlafen.DORSANEX.Contracts;

public interface IPackReadRule
{
  bool CanBeHandledInPackWith(OpcUaReadRule target = null);
}
