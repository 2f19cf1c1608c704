/*
 * Base class for extension types that an upgrade handler lists and that are created through
 * Activator; every hook does nothing by default.
 */
using System.Collections.Generic;
using Lanlafen.Orm;
using Lanlafen.Orm.Upgrade;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public abstract class DorsanexUpgradeHandlerExtension : IDorsanexUpgradeHandler
  {
    /// <summary>
    /// Defaults to true, so an extension runs whenever its parent handler applies.
    /// </summary>
    public virtual bool CanUpgradeFrom(System.Version oldVersion, System.Version newVersion) => true;

    public virtual void AddUpgradeHints(ISet<UpgradeHint> hints)
    {}

    public virtual void BeforeAddAutoHints(ISet<UpgradeHint> hints)
    {}

    public virtual void AfterAddAutoHints(ISet<UpgradeHint> hints)
    {}

    public virtual void OnBeforeExecuteActions(UpgradeActionSequence actions)
    {}

    public virtual void OnUpgrade(HostUpgradeContext upgradeContext)
    {}

    public virtual void OnSchemaReady(UpgradeContext upgradeContext)
    {}

    /// <summary>
    /// Reflection finds the most derived public OnPrepare, so this is true only when a subclass
    /// overrides it, which lets the wrapper skip OnPrepare for the others.
    /// </summary>
    bool IDorsanexUpgradeHandler.SupportsOnPrepare => this.GetType().GetMethod(nameof(OnPrepare)).DeclaringType != typeof(DorsanexUpgradeHandlerExtension);

    public virtual void OnPrepare()
    {}

    public virtual void OnComplete(Domain domain)
    {}
  }
}
