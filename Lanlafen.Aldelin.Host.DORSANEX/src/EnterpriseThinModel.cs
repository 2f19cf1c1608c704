/*
 * Minimal enterprise projection that holds only its id and name.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public class EnterpriseThinModel
  {
    public long Id { get; set; }

    public string Name { get; set; }
  }
}
