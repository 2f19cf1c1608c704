/*
 * Id and name pair for selection lists.
 */
namespace Lanlafen.Aldelin.Host.Security
{
  public class SelectItem
  {
    public long Id { get; set; }
    public string Name { get; set; }
  }
}
