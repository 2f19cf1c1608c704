/*
 * Summarises a configured driver: its identifier, name, driver type, connection text, and separate
 * enabled and valid flags.
 */
using System;

namespace Lanlafen.DORSANEX.Contracts
{
  public class DriverDescription
  {
    #region Properties

    public Guid Identifier { get; set; }

    public string Name { get; set; }

    public DorsanexDriverType Type { get; set; }

    public string ConnectionInfo { get; set; }

    public bool IsEnabled { get; set; }

    public bool IsValid { get; set; }

    #endregion
  }
}
