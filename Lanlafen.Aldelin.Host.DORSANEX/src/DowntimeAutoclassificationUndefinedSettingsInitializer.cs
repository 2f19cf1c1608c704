/*
 * Data initializer bound to version 7.1 that gives every DowntimeAutoclassificationSettings record
 * a one-minute ShortUndefinedDuration when its stored value is zero.
 */
using System;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  [DataInitializer("DowntimeAutoclassificationUndefinedSettings", "7.1")]
  public class DowntimeAutoclassificationUndefinedSettingsInitializer : IDataInitializer
  {
    private void InitializedData()
    {
      foreach (var item in Lanlafen.Orm.Query.All<DowntimeAutoclassificationSettings>()) {
        // Only an exact zero counts as unset; any other value, including a negative one, is kept.
        if (item.ShortUndefinedDuration == TimeSpan.Zero) {
          item.ShortUndefinedDuration = TimeSpan.FromMinutes(1);
        }
      }
    }

    public void OnInitialize()
    {
      InitializedData();
    }

    public void OnStart()
    {
    }
  }
}
