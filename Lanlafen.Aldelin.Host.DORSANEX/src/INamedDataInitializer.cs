/*
 * Extends the data initializer contract with a read-only name.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public interface INamedDataInitializer : IDataInitializer
  {
    public string Name { get; }
  }
}
