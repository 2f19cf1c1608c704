/*
 * Applies from version 0.0 to the assembly version and runs PredefinedDataUpgradeHandler as its
 * only extension.
 */
using System;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public class DorsanexUpgradeHandler_Empty_To_Current : DorsanexUpgradeHandler
  {
    public override System.Version OldVersion => new System.Version(0, 0);

    public override Type[] Extensions => new[] {
      typeof(PredefinedDataUpgradeHandler),
    };
  }
}
