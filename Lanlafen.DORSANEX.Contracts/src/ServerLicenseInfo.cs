/*
 * License status data: validity, HID and driver count, each with a description string, plus a
 * second driver count and a flag for CNC program transfer.
 */
namespace Lanlafen.DORSANEX.Contracts
{
  public class ServerLicenseInfo
  {
    public bool IsValid { get; set; }
    
    public string IsValidDescription { get; set; }
   
    public string HID{ get; set; }
    
    public string HIDDescription{ get; set; }
    
    public int DriversCount{ get; set; }
    
    public string DriversDescription{ get; set; }
    
    public int UseDriversCount{ get; set; }
    
    public bool TransferCncPrograms{ get; set; }
  }
}
