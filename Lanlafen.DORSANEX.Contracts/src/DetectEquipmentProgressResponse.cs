/*
 * Reports the progress of an equipment detection request, identified by RequestId. Each item
 * covers one driver type and carries detecting and processed flags plus the configuration it
 * found, next to a version and error text.
 */
using System;

namespace Lanlafen.DORSANEX.Contracts
{
  public class DetectEquipmentProgressResponse
  {
    public Guid RequestId { get; set; }
    
    public int Version { get; set; }
    
    public DetectEquipmentProgressResponseItem[] Items { get; set; }
    
    public string Error { get; set; }
  }

  public class DetectEquipmentProgressResponseItem
  {
    public DorsanexDriverType Type { get; set; }

    public bool IsDetecting { get; set; }
    
    public bool IsProcessed { get; set; }

    public DriverConfigurationInfo Configuration { get; set; }
  }
}
