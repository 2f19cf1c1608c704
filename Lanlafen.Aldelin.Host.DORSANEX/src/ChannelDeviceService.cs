/*
 * Caches per-driver channel settings in memory, reading them from the ORM on first request and
 * writing them back through a session executor. GetChannelCache hands out one dictionary per
 * driver, creating it on demand under a lock on the outer cache. Both public methods then lock
 * that inner dictionary, so lookups and updates for one driver run one at a time while different
 * drivers proceed independently. A channel with no stored row gets a default dto that is cached
 * too, and SetChannelDeviceInfo replaces the cached entry with a dto rebuilt from the persisted
 * entity.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class ChannelDeviceService : IChannelDeviceService
    {
        /// <summary>
        /// The outer key is the driver identifier and the inner key is the channel number; access
        /// to this dictionary is guarded by locking the dictionary itself.
        /// </summary>
        private readonly Dictionary<Guid, Dictionary<int, ChannelDeviceDto>> cache = new();
        private readonly ICommonSessionExecutor sessionExecutor;

        /// <summary>
        /// Constructor
        /// </summary>
        public ChannelDeviceService(ICommonSessionExecutor sessionExecutor)
        {
            this.sessionExecutor = sessionExecutor;
        }

        private Dictionary<int, ChannelDeviceDto> GetChannelCache(Guid driverId)
        {
            Dictionary<int, ChannelDeviceDto> channels;

            // The lock covers only the lookup-or-create step, so two threads asking for the same
            // new driver still receive the same inner dictionary.
            lock (cache)
            {
                if (!cache.TryGetValue(driverId, out channels))
                {
                    channels = new Dictionary<int, ChannelDeviceDto>();
                    cache.Add(driverId, channels);
                }
            }

            return channels;
        }

        /// <inheritdoc/>
        public ChannelDeviceDto GetChannelDeviceInfo(Guid driverId, int chanelNumber)
        {
            ChannelDeviceDto result;
            var channels = GetChannelCache(driverId);

            // The per-driver lock is held across the database query. Without it, two callers could
            // both miss the cache and both call Add for the same channel, and the second Add would
            // throw on the duplicate key.
            lock (channels)
            {
                if (!channels.TryGetValue(chanelNumber, out result))
                {
                    sessionExecutor.Execute(User.SystemUser, () =>
                    {
                        var channel = Lanlafen.Orm.Query.All<ChannelDevice>().SingleOrDefault(d => d.DriverIdentifier == driverId && d.ChannelNumber == chanelNumber);
                        if (channel is not null)
                        {
                            result = new ChannelDeviceDto(channel);
                        }
                        else
                        {
                            // These are the defaults for a channel with no stored row, and only
                            // DownloadProgram is on. The default is cached, so later calls return
                            // it until SetChannelDeviceInfo stores real values.
                            result = new()
                            {
                                ChannelNumber = chanelNumber,
                                DownloadProgram = true,
                                DownloadSubProgram = false,
                                DriverIdentifier = driverId,
                                UploadProgram = false,
                                UploadToNetworkFolder = false,
                                ClearNetworkFolder = false,
                            };
                        }
                        channels.Add(chanelNumber, result);
                    }, TransactionMode.NonTransactional);
                }
            }
            return result!;
        }

        /// <inheritdoc/>
        public void SetChannelDeviceInfo(ChannelDeviceDto dto, string userSid)
        {
            // stored starts as the incoming dto. Inside the session it is replaced by a dto
            // rebuilt from the entity, which is either the existing row or a new one created for
            // this driver and channel.
            ChannelDeviceDto stored = dto;
            sessionExecutor.Execute(userSid, () =>
            {
                var channel = Lanlafen.Orm.Query.All<ChannelDevice>().SingleOrDefault(d => d.DriverIdentifier == dto.DriverIdentifier && d.ChannelNumber == dto.ChannelNumber) ??
                    new ChannelDevice(Lanlafen.Orm.Session.Current, dto.DriverIdentifier, dto.ChannelNumber);

                channel.UploadProgram = dto.UploadProgram;
                // Sub-program upload is stored as enabled only when program upload is also
                // enabled. For example, UploadProgram false with UploadSubProgram true is
                // persisted as false.
                channel.UploadSubProgram = dto.UploadProgram && dto.UploadSubProgram;
                channel.UploadFolder = dto.UploadFolder;
                channel.UploadNetworkFolder = dto.UploadNetworkFolder;

                channel.DownloadProgram = dto.DownloadProgram;
                channel.DownloadProgramRetries = dto.DownloadProgramRetries;
                channel.DownloadProgramInterval = dto.DownloadProgramInterval;
                channel.DownloadSubProgram = dto.DownloadSubProgram;
                channel.DownloadSubprogramRetries = dto.DownloadSubprogramRetries;
                channel.DownloadSubprogramInterval = dto.DownloadSubprogramInterval;
                channel.UploadToNetworkFolder = dto.UploadToNetworkFolder;
                channel.ClearNetworkFolder = dto.ClearNetworkFolder;
                stored = new ChannelDeviceDto(channel);
            });
            // The cache keeps a dto built from the stored values, so it matches what was persisted.
            var channels = GetChannelCache(dto.DriverIdentifier);
            // The cache is updated after the session callback has finished, under the same
            // per-driver lock that reads use.
            lock (channels)
            {
                if (channels.ContainsKey(dto.ChannelNumber))
                {
                    channels[dto.ChannelNumber] = stored;
                }
                else
                {
                    channels.Add(dto.ChannelNumber, stored);
                }
            }
        }
    }
}
