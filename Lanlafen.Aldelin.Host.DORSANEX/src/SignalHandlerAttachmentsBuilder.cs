/*
 * Collects the attachments of all Excel report settings on a signal handler, asking the factory
 * for the matching service and concatenating their results in settings order.
 */
using System.Threading.Tasks;
using DORSANEX.Messenger.Client.Models;
using System.Collections.Generic;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class SignalHandlerAttachmentsBuilder(NotificationReportSettingsServiceFactory reportSettingsServiceFactory)
{
    public async Task<IEnumerable<Attachment>> BuildAttachmentsAsync(SignalFireContext signalContext, NotificationSignalHandler signalHandler)
    {
        var result = new List<Attachment>();

        foreach (var settings in signalHandler.ExcelReportSettings)
        {
            result.AddRange(await BuildAttachmentsAsync(signalContext, settings));
        }

        return result.AsReadOnly();
    }

    /// <summary>
    /// T is fixed by the static element type of ExcelReportSettings, so the factory resolves the
    /// service for that declared type, not for the runtime type.
    /// </summary>
    private async Task<IEnumerable<Attachment>> BuildAttachmentsAsync<T>(SignalFireContext signalContext, T settings)
        where T : EmailNotificationReportSettings
    {
        return await reportSettingsServiceFactory.Create<T>().CreateAttachmentsAsync(signalContext, settings);
    }
}
