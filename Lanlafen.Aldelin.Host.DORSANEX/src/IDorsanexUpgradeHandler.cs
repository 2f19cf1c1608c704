/*
 * Declares upgrade hooks: a check on an old-new version pair, and contributions to the hint set
 * before and after automatic hints. Further callbacks cover the action sequence, the host upgrade
 * and the ready schema. There is also an OnPrepare step paired with the SupportsOnPrepare flag,
 * and completion with the domain.
 */
using System;
using System.Collections.Generic;
using Lanlafen.Orm;
using Lanlafen.Orm.Upgrade;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public interface IDorsanexUpgradeHandler
    {
        bool CanUpgradeFrom(System.Version oldVersion, System.Version newVersion);

        void AddUpgradeHints(ISet<UpgradeHint> hints);

        void BeforeAddAutoHints(ISet<UpgradeHint> hints);

        void AfterAddAutoHints(ISet<UpgradeHint> hints);

        void OnBeforeExecuteActions(UpgradeActionSequence actions);

        void OnUpgrade(HostUpgradeContext upgradeContext);

        void OnSchemaReady(UpgradeContext upgradeContext);

        bool SupportsOnPrepare { get; }

        void OnPrepare();

        void OnComplete(Domain domain);
    }
}
