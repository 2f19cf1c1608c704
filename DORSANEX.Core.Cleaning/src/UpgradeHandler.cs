/*
 * This ORM upgrade handler accepts an upgrade from any old version string.
 */
#region Usings

using Lanlafen.Orm;
using Lanlafen.Orm.Upgrade;

#endregion

namespace DORSANEX.Core.Cleaning;

/// <summary>
///     Обработчик обновления
/// </summary>
#pragma warning disable CS1591

public class UpgradeHandler : Lanlafen.Orm.Upgrade.UpgradeHandler
{
    public override bool CanUpgradeFrom(string oldVersion)
    {
        return true;
    }
}
