/*
 * Driver configuration that holds a list of channel information entries.
 */
using System.Collections.Generic;

namespace Lanlafen.DORSANEX.Contracts;

public class VirtualDriverConfigurationInfo : DriverConfigurationInfo
{
  #region Properties

  public List<ChannelInfo> Chanels { get; set; }

  #endregion
}
