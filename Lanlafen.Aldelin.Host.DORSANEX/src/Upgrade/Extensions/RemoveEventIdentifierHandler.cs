/*
 * Builds schema upgrade hints for the EventIdentifier column: it is dropped from Indicator and
 * renamed to DriverStateIdentifier on thirteen event and record types. Each hint is added only
 * when UpgradeUtils.ColumnExists reports the column on that table, so a database that has already
 * been upgraded gets no hints from this handler.
 */
using Lanlafen.Orm.Upgrade;
using Lanlafen.Aldelin.Host.Base;
using System.Collections.Generic;

namespace Lanlafen.Aldelin.Host.DORSANEX.Upgrade.Extensions
{
    /// <summary>
    /// Only AddUpgradeHints is overridden; everything else comes from
    /// DorsanexUpgradeHandlerExtension.
    /// </summary>
    public class RemoveEventIdentifierHandler : DorsanexUpgradeHandlerExtension
    {
        #region Implementation

        /// <summary>
        /// Adds between zero and fourteen hints to the caller's set and never removes any.
        /// </summary>
        public override void AddUpgradeHints(ISet<UpgradeHint> hints)
        {
            // The base hints are added first, so the set passed on holds the base hints and these
            // together.
            base.AddUpgradeHints(hints);

            // Indicator is the only table whose column is removed rather than renamed, so its
            // EventIdentifier values are not kept.
            if (UpgradeUtils.ColumnExists("Indicator", "EventIdentifier"))
            {
                hints.Add(new RemoveFieldHint(typeof(Indicator), "EventIdentifier"));
            }

            if (UpgradeUtils.ColumnExists("SettingEventStorage", "EventIdentifier"))
            {
                // A rename hint keeps the column's data under the new name. If SettingEventStorage
                // still has EventIdentifier, one hint is added; if it already has
                // DriverStateIdentifier, the check is false and no hint is added.
                hints.Add(new RenameFieldHint(typeof(SettingEventStorage), "EventIdentifier", "DriverStateIdentifier"));
            }

            if (UpgradeUtils.ColumnExists("MachineModeEvent", "EventIdentifier"))
            {
                hints.Add(new RenameFieldHint(typeof(MachineModeEvent), "EventIdentifier", "DriverStateIdentifier"));
            }

            if (UpgradeUtils.ColumnExists("MachineStateEvent", "EventIdentifier"))
            {
                hints.Add(new RenameFieldHint(typeof(MachineStateEvent), "EventIdentifier", "DriverStateIdentifier"));
            }

            if (UpgradeUtils.ColumnExists("MachineStatisticsEvent", "EventIdentifier"))
            {
                hints.Add(new RenameFieldHint(typeof(MachineStatisticsEvent), "EventIdentifier", "DriverStateIdentifier"));
            }

            if (UpgradeUtils.ColumnExists("MessageEvent", "EventIdentifier"))
            {
                hints.Add(new RenameFieldHint(typeof(MessageEvent), "EventIdentifier", "DriverStateIdentifier"));
            }

            if (UpgradeUtils.ColumnExists("NCProgramEvent", "EventIdentifier"))
            {
                hints.Add(new RenameFieldHint(typeof(NCProgramEvent), "EventIdentifier", "DriverStateIdentifier"));
            }

            if (UpgradeUtils.ColumnExists("NCSubProgramEvent", "EventIdentifier"))
            {
                hints.Add(new RenameFieldHint(typeof(NCSubProgramEvent), "EventIdentifier", "DriverStateIdentifier"));
            }

            if (UpgradeUtils.ColumnExists("DownloadProgramRecord", "EventIdentifier"))
            {
                hints.Add(new RenameFieldHint(typeof(DownloadProgramRecord), "EventIdentifier", "DriverStateIdentifier"));
            }

            if (UpgradeUtils.ColumnExists("ProcessingProgramRecord", "EventIdentifier"))
            {
                hints.Add(new RenameFieldHint(typeof(ProcessingProgramRecord), "EventIdentifier", "DriverStateIdentifier"));
            }

            if (UpgradeUtils.ColumnExists("DownloadSubProgramRecord", "EventIdentifier"))
            {
                hints.Add(new RenameFieldHint(typeof(DownloadSubProgramRecord), "EventIdentifier", "DriverStateIdentifier"));
            }

            if (UpgradeUtils.ColumnExists("MachineModeRecord", "EventIdentifier"))
            {
                hints.Add(new RenameFieldHint(typeof(MachineModeRecord), "EventIdentifier", "DriverStateIdentifier"));
            }

            if (UpgradeUtils.ColumnExists("MachineStateRecord", "EventIdentifier"))
            {
                hints.Add(new RenameFieldHint(typeof(MachineStateRecord), "EventIdentifier", "DriverStateIdentifier"));
            }

            // Like every check above, the table name passed here matches the typeof in its hint.
            if (UpgradeUtils.ColumnExists("SubProgramRecord", "EventIdentifier"))
            {
                hints.Add(new RenameFieldHint(typeof(SubProgramRecord), "EventIdentifier", "DriverStateIdentifier"));
            }
        }

        #endregion
    }
}
