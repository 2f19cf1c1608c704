/*
 * Declares asynchronous downtime reason updates on behalf of a user SID. A batch from setter DTOs
 * returns no result, and a single-record update returns the resulting downtime info model.
 */
using System.Threading;
using System.Threading.Tasks;

using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public interface IDowntimeReasonUpdateService
    {
        Task MultipleUpdateAsync(
            MultipleDowntimeReasonSetterDto[] models,
            string userSid,
            CancellationToken cancellationToken);

        Task<DowntimeInfoModel> UpdateAsync(
            long recordId,
            DowntimeInfoModel downtimeInfoModel,
            string userSid,
            CancellationToken cancellationToken);
    }
}
