/*
 * Holds two server identifier strings, HID and UID.
 */
namespace Lanlafen.DORSANEX.Contracts
{
  public class ServerInfo
  {
    public string HID { get; set; }
    
    public string UID { get; set; }
  }
}
