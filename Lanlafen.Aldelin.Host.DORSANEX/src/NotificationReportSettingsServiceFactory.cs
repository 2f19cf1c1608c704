/*
 * Resolves the report settings service registered for a settings type; GetRequiredService throws
 * if none is registered.
 */
using System;
using Microsoft.Extensions.DependencyInjection;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class NotificationReportSettingsServiceFactory(IServiceProvider services)
{
    public NotificationReportSettingsService<T> Create<T>() where T : EmailNotificationReportSettings =>
        services.GetRequiredService<NotificationReportSettingsService<T>>();
}
