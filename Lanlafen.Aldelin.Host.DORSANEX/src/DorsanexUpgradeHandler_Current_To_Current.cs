/*
 * OldVersion equals CurrentVersion, so this applies only when both versions match the assembly
 * version; it lists no extensions, as an empty array rather than null.
 */
using System;
using Lanlafen.Orm;
using Lanlafen.Orm.Upgrade;
using Microsoft.Extensions.DependencyInjection;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Orm.Providers;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public class DorsanexUpgradeHandler_Current_To_Current : DorsanexUpgradeHandler
  {
    public override System.Version OldVersion => CurrentVersion;

    public override Type[] Extensions => Array.Empty<Type>();
  }
}
