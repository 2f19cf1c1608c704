/*
 * Handles a running processing-program record item by downloading its main program from the
 * driver's server, retrying on failure, and returning one storable entry per attempt. HandleAsync
 * rejects null and non-running items. It returns an empty array when the item is more than ten
 * minutes old or when downloading is turned off for the channel device. One DownloadProgramRequest
 * is built and reused for every attempt. Each response, success or failure, goes through the
 * record service's text comparison and is paired with that result. The loop ends at the first
 * success or when the attempt count runs out.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using DORSANEX.Adapter.Core.EventHandlers.SubProgram;
using DORSANEX.Adapter.Dto;
using DORSANEX.Adapter.Tests.CommandHandlers.NcSubProgramEvent;
using DORSANEX.Core.Pipeline.Messages;
using DORSANEX.Core.Services;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace DORSANEX.Adapter.Core.EventHandlers.Program
{
    public class DownloadProgram : IMessageHandler<ProcessingProgramRecordItemDto, DownloadedProgramToStore[]>
    {
        private readonly IChannelDeviceService channelDeviceService;
        private readonly IDriversCache driversCache;
        private readonly IDownloadProgramDataService downloadProgramDataService;
        private readonly IDownloadProgramRecordService downloadProgramService;
        private readonly IDateTimeOffsetProvider timeProvider;

        #region Public members

        public async Task<DownloadedProgramToStore[]> HandleAsync(ProcessingProgramRecordItemDto message)
        {
            if (message == null)
            {
                throw new ArgumentNullException(nameof(message));
            }
            var record = message.OwningProcessingProgram;
            if (message.MachineProgramStatus != MachineProgramStatus.Running)
            {
                throw new InvalidOperationException($"Records should be in {MachineProgramStatus.Running} state");
            }
            // Items whose time stamp is more than ten minutes behind the provider's current time
            // are skipped without contacting the driver; a time stamp ahead of Now gives a
            // negative difference and passes.
            if ((timeProvider.Now - message.TimeStamp) > TimeSpan.FromMinutes(10))
            {
                return Array.Empty<DownloadedProgramToStore>();
            }
            ChannelDeviceDto channelDeviceInfo = channelDeviceService.GetChannelDeviceInfo(record.DriverId, record.Channel);
            // When downloading is off for this channel, nothing is downloaded or recorded.
            if (!channelDeviceInfo.DownloadProgram)
            {
                return Array.Empty<DownloadedProgramToStore>();
            }
            var serverName = driversCache.GetServerName(record.DriverId);
            // The request carries the item's own time stamp, and that value is stored with every
            // record, not the time of the attempt.
            var request = new DownloadProgramRequest(serverName, record.DriverId, record.EventId, record.MainProgram, message.TimeStamp, record.Channel);
            // If this count is zero or less, the loop never runs and an empty array is returned.
            int attemptsCount = DownloadProgramRetriesHelper.GetRetriesCount(channelDeviceInfo.DownloadProgramRetries);
            // The interval, in milliseconds, is only used as the pause between two attempts.
            int intervals = DownloadProgramRetriesIntervalHelper.ToMilliseconds(channelDeviceInfo.DownloadProgramInterval);
            var result = new List<DownloadedProgramToStore>();
            while (attemptsCount > 0)
            {
                attemptsCount--;
                DownloadProgramResponse downloadProgramResponse;
                try
                {
                    downloadProgramResponse = await downloadProgramDataService.DownloadProgramAsync(request);
                }
                catch (Exception ex)
                {
                    // A thrown exception becomes a failed response, so it uses up an attempt and
                    // is stored like any other failure instead of ending the handler.
                    downloadProgramResponse = request.BuildFailed(ex);
                }
                // Exactly one of these two is set, depending on IsSuccess, and both are passed to
                // the text comparison.
                DownloadProgramDataDto programData = null;
                DownloadProgramErrorDataDto programDataError = null;
                if (downloadProgramResponse.IsSuccess)
                {
                    programData = new DownloadProgramDataDto(downloadProgramResponse.ProgramData.Data, downloadProgramResponse.ProgramData.Format, downloadProgramResponse.Hash);
                }
                else
                {
                    programDataError = new DownloadProgramErrorDataDto(downloadProgramResponse.ErrorData, downloadProgramResponse.Hash);
                }
                var textCheck = downloadProgramService.CompareProgramText(record.DriverId, record.Channel, record.MainProgram, programData, programDataError);
                // Every attempt adds one entry, failures included; with three attempts where the
                // first two fail and the third succeeds, the array holds two failed entries and
                // one successful one.
                result.Add(new DownloadedProgramToStore(new DownloadProgramRecordDto(record, request.Timestamp, textCheck), downloadProgramResponse));
                if (downloadProgramResponse.IsSuccess)
                {
                    // Zeroing the counter ends the loop after a success and also skips the delay
                    // below.
                    attemptsCount = 0;
                }
                // The wait only happens when another attempt follows, so there is no pause after
                // the last try.
                if (attemptsCount > 0)
                {
                    await Task.Delay(intervals);
                }
            }
            return result.ToArray();
        }

        #endregion

        #region .ctor

        public DownloadProgram(
            IChannelDeviceService channelDeviceService,
            IDriversCache driversCache,
            IDownloadProgramDataService downloadProgramDataService,
            IDownloadProgramRecordService downloadProgramService,
            IDateTimeOffsetProvider timeProvider
        )
        {
            this.channelDeviceService = channelDeviceService;
            this.driversCache = driversCache;
            this.downloadProgramDataService = downloadProgramDataService;
            this.downloadProgramService = downloadProgramService;
            this.timeProvider = timeProvider;
        }

        #endregion
    }
}
