/*
 * Describes one dependent argument by name, with an IsConstant flag and a constant value alongside
 * a snapshot identifier and a snapshot item name.
 */
using System;

namespace Lanlafen.DORSANEX.Contracts
{
  public class DependentArgumentConfigurationInfo
  {
    #region Properties

    public string DependentArgumentName { get; set; }

    public bool IsConstant { get; set; }

    public Object ConstantValue { get; set; }

    public Guid SnapshotIdentifier { get; set; }

    public string SnapshotItemName { get; set; }

    #endregion
  }
}
