/*
 * Describes a driver instance by identifier, name, type and model, plus its main channel and the
 * root of its device tree.
 */
using System;

namespace Lanlafen.DORSANEX.Contracts
{
  public class DriverInfo
  {
    #region Properties

    public Guid Identifier { get; set; }

    public string Name { get; set; }

    public DorsanexDriverType Type { get; set; }

    public string Model { get; set; }

    public int MainChannel { get; set; }

    public DriverDevice Root { get; set; }

    #endregion
  }
}
