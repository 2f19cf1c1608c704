/*
 * Registers the upgrade path from version 6.5: the handler reports 6.5 as its old version and
 * lists the schedule 2.0 upgrade handler as its only extension. Everything else is left to the
 * DorsanexUpgradeHandler base.
 */
using DORSANEX.Core.Cleaning;
using DORSANEX.Core.ImportExport;
using DORSANEX.Core.Microservice;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using NJsonSchema.NewtonsoftJson;
using NJsonSchema.NewtonsoftJson.Generation;
using Lanlafen.Orm;
using Lanlafen.Orm.Model;
using Lanlafen.Orm.Upgrade;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.DORSANEX.Upgrade.Extensions;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class DorsanexUpgradeHandler_6_5_To_Current : DorsanexUpgradeHandler
{
  public override System.Version OldVersion => new System.Version(6, 5);
  public override Type[] Extensions => new[] { typeof(Schedule_2_0_UpgradeHandler), };
}
