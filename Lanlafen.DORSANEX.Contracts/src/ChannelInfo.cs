/*
 * Describes one channel by name, with its SpindelCount and AxisCount.
 */
namespace Lanlafen.DORSANEX.Contracts;

public class ChannelInfo
{
  public string Name { get; set; }

  public int SpindelCount { get; set; }

  public int AxisCount { get; set; }
}
