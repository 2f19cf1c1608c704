/*
 * Declares a memberless upgrade extension that inherits all base behaviour.
 */
using Lanlafen.Orm.Upgrade;

namespace Lanlafen.Aldelin.Host.DORSANEX.Upgrade.Extensions;

public class ComponentSupplyingTypeUpgradeHandler : DorsanexUpgradeHandlerExtension;
