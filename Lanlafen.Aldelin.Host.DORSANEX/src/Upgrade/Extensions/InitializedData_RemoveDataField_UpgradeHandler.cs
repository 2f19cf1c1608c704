/*
 * Adds a hint to drop InitializedData.Data during upgrade, but only while that column still
 * exists.
 */
using System.Collections.Generic;
using Lanlafen.Orm.Upgrade;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.DORSANEX.Upgrade.Extensions;

public class InitializedData_RemoveDataField_UpgradeHandler : DorsanexUpgradeHandlerExtension
{
	public override void AddUpgradeHints(ISet<UpgradeHint> hints)
	{
		// Base hints are added first and this hint is appended after them.
		base.AddUpgradeHints(hints);
		if (UpgradeUtils.ColumnExists(nameof(InitializedData), "Data"))
		{
			hints.Add(new RemoveFieldHint(typeof(InitializedData), "Data"));
		}
	}
}
