// Stands in for Lanlafen.Linq: the object factory marker interface that the host's reference book
// service implements (its callers use no member of it).
namespace Lanlafen.Linq
{
  public interface IObjectFactory
  {
  }
}
