
/*
 * Data initializer bound to version 7.1 that sets DaysCount on every ScheduleTemplate from its
 * TemplateType on initialization; OnStart does nothing.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
  [DataInitializer("ScheduleTemplateDaysCount", "7.1")]
  public class ScheduleTemplateDaysCountInitializer: IDataInitializer
  {
    private void InitializedData()
    {
      foreach (var scheduleTemplate in Lanlafen.Orm.Query.All<ScheduleTemplate>()) {
        // Day gives 1 and Week gives 7; any other type falls back to 1, and an existing value is
        // always overwritten.
        scheduleTemplate.DaysCount = scheduleTemplate.TemplateType switch {
          ScheduleTemplateType.Day => 1,
          ScheduleTemplateType.Week => 7,
          _ => 1
        };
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
