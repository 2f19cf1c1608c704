/*
 * Declares the upgrade path from schema version 6.6 and registers the extension that removes the
 * obsolete Data field.
 */
using Lanlafen.Orm.Upgrade;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class DorsanexUpgradeHandler_6_6_To_Current : DorsanexUpgradeHandler
{
	public override System.Version OldVersion => new(6, 6);

	public override Type[] Extensions =>
	[
		typeof(Upgrade.Extensions.InitializedData_RemoveDataField_UpgradeHandler)
	];
}
