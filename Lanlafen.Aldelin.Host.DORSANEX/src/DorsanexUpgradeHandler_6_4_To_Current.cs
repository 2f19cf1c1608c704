/*
 * Declares the upgrade step for databases at version 6.4 and names the four extension handler
 * types that take part in it. Each handler checks for itself whether its old table or column is
 * still present.
 */
using System;
using Lanlafen.Aldelin.Host.DORSANEX.Upgrade.Extensions;


namespace Lanlafen.Aldelin.Host.DORSANEX;

public class DorsanexUpgradeHandler_6_4_To_Current : DorsanexUpgradeHandler
{
    public override System.Version OldVersion => new System.Version(6, 4);

    /// <summary>
    /// A new array is built on each read. Its order is the order in which the types are listed.
    /// </summary>
    public override Type[] Extensions =>
        new Type[]
        {
            typeof(RemoveLocalizationFromControlProgramParameterNameFieldUpgradeHandler),
            typeof(RemoveLocalizationFromControlProgramParametersSetNameFieldUpgradeHandler),
            typeof(RemoveNominalValueFieldUpgradeHandler),
            typeof(RemoveClearJournalEntityUpgradeHandler),
        };
}
