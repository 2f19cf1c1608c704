/*
 * Pairs a user identifier with start page settings that must be set at creation, where PageType
 * chooses the page and DashboardId is optional.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;

public class UserStartPageSettingsModel
{
  public string UserSid { get; set; }

  public required StartPageSettingsModel Settings { get; set; }
}

public class StartPageSettingsModel
{
  public PageType PageType { get; set; }

  public long? DashboardId { get; set; }
}
