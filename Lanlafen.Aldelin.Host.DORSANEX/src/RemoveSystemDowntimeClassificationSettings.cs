/*
 * One-time migration, registered for version 6.6, that moves eleven system-level downtime
 * classification settings into a DowntimeAutoclassificationSettings object for each enterprise and
 * then deletes the old settings. The values are read once. Each enterprise that lacks its own
 * settings object gets one filled from them. OnStart does no work.
 */
using DORSANEX.Core.Settings;
using Lanlafen.Orm;
using Lanlafen.Orm.Upgrade;

namespace Lanlafen.Aldelin.Host.DORSANEX;

//Перенос системных настроек в новые настройки оператора остановов
[DataInitializer(nameof(RemoveSystemDowntimeClassificationSettings), "6.6")]
public class RemoveSystemDowntimeClassificationSettings(ISettingsService settingsService)
  : IDataInitializer
{
  public void OnInitialize()
  {
    // These are the only settings read and exactly the ones deleted at the end, so an id added
    // here is both migrated and removed.
    var ids = new Guid[]
    {
      new Guid("0734A8B3-4A02-491E-84E1-5FF6498B62AE"),
      new Guid("303EDCCA-0875-41B8-8D09-26C6551C5138"),
      new Guid("15AB3A98-0C14-4707-91E3-C4AC7E403414"),
      new Guid("5FAC3DBB-9C38-454C-B1CC-CC2048A0E642"),
      new Guid("D2904C05-10D0-4CF9-90EA-2AF541B17288"),
      new Guid("833C29B5-FB26-4B0A-86E5-D51F2C9CD9B1"),
      new Guid("3EC82A35-EB13-41C7-A260-71848C5A8D4A"),
      new Guid("DCEAE9DA-9E8E-4DAA-8A3C-8F07FC67A7C7"),
      new Guid("1CEC7888-F14B-41D5-8E50-31A4731FAF3A"),
      new Guid("43E039E5-185B-48C3-9992-99F39578A311"),
      new Guid("5307DB8F-B650-45C4-A494-9762151B70C2"),
    };
    // A setting absent from the database is simply missing from this result, and each lookup below
    // then falls back to false for flags or one minute for durations.
    var simpleSettings = settingsService.GetSimpleSettingsFromDatabase(ids);
    // The first id's value is read once because it is copied into five fields: the schedule split
    // flag and the four schedule and job autoclassification flags.
    var splitDowntimeReasonsBySchedule = (bool?) simpleSettings
      .FirstOrDefault(x => x.SID == new Guid("0734A8B3-4A02-491E-84E1-5FF6498B62AE"))?.Value ?? false;

    // Enterprises are walked one at a time through an explicit enumerator, which the using block
    // disposes.
    using (var enterpriseEnumerator = Query.All<Enterprise>().GetEnumerator())
    {
      while (enterpriseEnumerator.MoveNext())
      {
        var enterprise = enterpriseEnumerator.Current;
        // Existing settings are found by querying for an owner id equal to the enterprise id, so
        // enterprises that are already configured keep their values.
        if (Query.All<DowntimeAutoclassificationSettings>().FirstOrDefault(x => x.OwnerId == enterprise.Id) == null)
        {
          // Each field pairs with one id. For example, if the second id's setting is missing,
          // AutoclassifyShortDowntimes becomes false, and ShortDowntimeDuration, from the third
          // id, becomes one minute when that id is missing too.
          enterprise.DowntimeAutoclassificationSettings = new DowntimeAutoclassificationSettings(enterprise.Id)
          {
            AutoclassifyShortDowntimes = (bool?) simpleSettings
                                          .FirstOrDefault(x => x.SID ==
                                                               new Guid("303EDCCA-0875-41B8-8D09-26C6551C5138"))?.Value
                                        ?? false,
            ShortDowntimeDuration = (TimeSpan?) simpleSettings
                                     .FirstOrDefault(x => x.SID ==
                                                          new Guid("15AB3A98-0C14-4707-91E3-C4AC7E403414"))?.Value
                                   ?? TimeSpan.FromMinutes(1),
            IgnoreShortDowntimesInOperator = (bool?) simpleSettings
                                              .FirstOrDefault(x => x.SID ==
                                                                   new Guid("5FAC3DBB-9C38-454C-B1CC-CC2048A0E642"))
                                              ?.Value ?? false,
            ShortDowntimeDurationInOperator = (TimeSpan?) simpleSettings
                                               .FirstOrDefault(x => x.SID ==
                                                                    new Guid("D2904C05-10D0-4CF9-90EA-2AF541B17288"))
                                               ?.Value ?? TimeSpan.FromMinutes(1),
            UseDowntimeClassificationForEmergencyStop = (bool?) simpleSettings
                                                         .FirstOrDefault(x => x.SID ==
                                                                              new Guid("833C29B5-FB26-4B0A-86E5-D51F2C9CD9B1"))
                                                         ?.Value ??
                                                       false,
            AutoclassifyShortEmergencyStops = (bool?) simpleSettings
                                               .FirstOrDefault(x => x.SID ==
                                                                    new Guid("3EC82A35-EB13-41C7-A260-71848C5A8D4A"))
                                               ?.Value ?? false,
            ShortEmergencyStopDuration = (TimeSpan?) simpleSettings
                                          .FirstOrDefault(x => x.SID ==
                                                               new Guid("DCEAE9DA-9E8E-4DAA-8A3C-8F07FC67A7C7"))
                                          ?.Value ?? TimeSpan.FromMinutes(1),
            UseDowntimeClassificationForAdjustment = (bool?) simpleSettings
                                                      .FirstOrDefault(x => x.SID ==
                                                                           new Guid("1CEC7888-F14B-41D5-8E50-31A4731FAF3A"))
                                                      ?.Value ??
                                                    false,
            AutoclassifyShortAdjustments = (bool?) simpleSettings
                                            .FirstOrDefault(x => x.SID ==
                                                                 new Guid("43E039E5-185B-48C3-9992-99F39578A311"))
                                            ?.Value ?? false,
            ShortAdjustmentDuration = (TimeSpan?) simpleSettings
                                       .FirstOrDefault(x => x.SID == new Guid("5307DB8F-B650-45C4-A494-9762151B70C2"))
                                       ?.Value ?? TimeSpan.FromMinutes(1),
            SplitDowntimeReasonsBySchedule = splitDowntimeReasonsBySchedule,
            AutoclassifyDowntimeReasonsBySchedule = splitDowntimeReasonsBySchedule,
            AutoclassifyDowntimesDuringAdjustmentJob = splitDowntimeReasonsBySchedule,
            AutoclassifyDowntimesDuringInnovationJob = splitDowntimeReasonsBySchedule,
            AutoclassifyDowntimesDuringMaintenanceJob = splitDowntimeReasonsBySchedule,
          };
        }
      }
    }
    
    // Deletion runs after the loop no matter how many enterprises got new settings, so the old
    // values exist only during this run.
    settingsService.DeleteSettings(ids);
  }

  /// <summary>
  /// No start-time work: the migration happens only in OnInitialize.
  /// </summary>
  public void OnStart()
  {
  }
}
