/*
 * Carries a start page setting's page type and dashboard id.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class StartPageSettingModel
    {
        public PageType PageType { get; set; }
        
        public long DashboardId { get; set; }

        public StartPageSettingModel(StartPageSetting setting) {
            PageType = setting.PageType;
            // Zero means the setting has no dashboard.
            DashboardId = setting.Dashboard != null ? setting.Dashboard.Id : 0;
        }

        public StartPageSettingModel() { }
    }
}
