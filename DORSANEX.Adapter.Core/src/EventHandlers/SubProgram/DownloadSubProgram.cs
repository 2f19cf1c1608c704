/*
 * Decides whether a sub-program started on a driver channel may still be downloaded, then
 * downloads it with retries and returns one record per attempt for later storage. The request is
 * skipped, returning an empty array, when the sub-program began too long ago or the channel's
 * device settings turn sub-program download off. The retry count and the pause between attempts
 * come from the device settings. A failed attempt, including one that throws, is kept in the
 * result alongside any success.
 */
namespace DORSANEX.Adapter.Core.EventHandlers.SubProgram;

using DORSANEX.Adapter.Dto;
using DORSANEX.Core.Pipeline.Messages;
using DORSANEX.Core.Services;
using Microsoft.Extensions.Logging;
using System.Threading.Tasks;
using Lanlafen.Aldelin.Host.DORSANEX;

public class DownloadSubProgram : IMessageHandler<SubProgramRecordDto, DownloadedProgramToStore[]>
{
    private readonly IDriversCache driversCache;
    private readonly IChannelDeviceService channelDeviceService;
    private readonly ILogger<DownloadSubProgram> logger;
    private readonly IDownloadProgramDataService downloadProgramDataService;
    private readonly IDateTimeOffsetProvider timeProvider;
    /// <summary>
    /// Age limit measured from the sub-program's start; a start lying in the future gives a
    /// negative age and always passes.
    /// </summary>
    public static readonly TimeSpan MaxDownloadDelta = TimeSpan.FromMinutes(10);

    public DownloadSubProgram(
        IDriversCache driversCache,
        IDownloadProgramDataService downloadProgramDataService,
        IDateTimeOffsetProvider timeProvider,
        IChannelDeviceService channelDeviceService,
        ILogger<DownloadSubProgram> logger)
    {
        this.driversCache = driversCache;
        this.downloadProgramDataService = downloadProgramDataService;
        this.timeProvider = timeProvider;
        this.channelDeviceService = channelDeviceService;
        this.logger = logger;
    }

    public async Task<DownloadedProgramToStore[]> HandleAsync(SubProgramRecordDto message)
    {
        ArgumentNullException.ThrowIfNull(message);

        // Example: a start 9 minutes before now proceeds, while 10 minutes or more returns an
        // empty result; the comparison is inclusive at the limit.
        if (this.timeProvider.Now - message.Start >= MaxDownloadDelta)
        {
            this.logger.LogDebug($"It's to late to download subprogram '{message.SubProgramName}'({message.Id}). " +
                $"Download is only available if current time is less then {MaxDownloadDelta.TotalMinutes} minutes " +
                $"ahead of subprogram start. " +
                $"Current time is: {this.timeProvider.Now}, but subprogram was started at {message.Start}");
            return [];
        }

        var deviceInfo = this.channelDeviceService.GetChannelDeviceInfo(message.DriverId, message.Channel);

        // Per-channel switch from the device settings; when off, nothing is downloaded and no
        // record is produced.
        if (deviceInfo.DownloadSubProgram == false)
        {
            return [];
        }

        var driverTypeId = driversCache.GetServerName(message.DriverId);
        var request = new DownloadProgramRequest(
            message,
            driverTypeId,
            message.SubProgramName,
            message.Start);
        // The loop runs only while this count is positive, so a count of zero or less yields an
        // empty result.
        var attemptsCount = Lanlafen.DORSANEX.Host.Contracts.DownloadProgramRetriesHelper.GetRetriesCount(deviceInfo.DownloadSubprogramRetries);
        var intervals = Lanlafen.DORSANEX.Host.Contracts.DownloadProgramRetriesIntervalHelper.ToMilliseconds(deviceInfo.DownloadSubprogramInterval);
        // Collects one entry per attempt, failures included, so the storing step can record every
        // error as well as the final program.
        var result = new List<DownloadedProgramToStore>();
        while (attemptsCount > 0)
        {
            attemptsCount--;

            DownloadProgramResponse response;
            try
            {
                response = await this.downloadProgramDataService.DownloadProgramAsync(request);
            }
            catch (Exception ex)
            {
                // A thrown exception becomes a failed response, so the loop continues with the
                // remaining attempts instead of aborting.
                response = request.BuildFailed(ex);
            }

            result.Add(new DownloadedProgramToStore(new DownloadSubProgramRecordDto(message, message.Start, message.SubProgramName), response));

            if (response.IsSuccess)
            {
                // Zeroing the counter ends the loop right after the first success and skips the
                // delay below.
                attemptsCount = 0;
            }

            // No pause follows the last attempt. Example: three attempts that fail, fail, then
            // succeed give three entries and two delays.
            if (attemptsCount > 0)
            {
                await Task.Delay(intervals);
            }
        }

        return [.. result];
    }
}
