/*
 * Copies the transferable settings of a ChannelDevice into a plain object: the driver identifier,
 * the channel number, the program and sub-program upload and download flags, the local and network
 * folders, and the retry count and interval for each download kind. One constructor fills every
 * property from a device, and the other leaves them all at their defaults so they can be set one
 * by one.
 */
using System;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// DTO для  <see cref="ChannelDevice"/>.
    /// </summary>
    public class ChannelDeviceDto
    {
        /// <summary>
        /// Идентификатор драйвер .
        /// </summary>
        public Guid DriverIdentifier { get; set; }
        /// <summary>
        /// Номер канала .
        /// </summary>
        public int ChannelNumber { get; set; }

        public bool UploadProgram { get; set; }
        public bool UploadSubProgram { get; set; }

        public string UploadFolder { get; set; }
        public string UploadNetworkFolder { get; set; }
        public bool DownloadProgram { get; set; }
        /// <summary>
        /// The program and sub-program downloads use the same retry and interval types, so both
        /// accept the same set of values.
        /// </summary>
        public DownloadProgramRetries DownloadProgramRetries { get; set; }
        public DownloadProgramRetriesInterval DownloadProgramInterval { get; set; }

        public bool DownloadSubProgram { get; set; }
        public DownloadProgramRetries DownloadSubprogramRetries { get; set; }
        public DownloadProgramRetriesInterval DownloadSubprogramInterval { get; set; }
        public bool  UploadToNetworkFolder { get; set; }
        public bool ClearNetworkFolder { get; set; }


        /// <summary>
        /// Copies the values one to one without any checks; a null device throws
        /// NullReferenceException on the first assignment.
        /// </summary>
        public ChannelDeviceDto(ChannelDevice device)
        {
            DriverIdentifier = device.DriverIdentifier;
            ChannelNumber = device.ChannelNumber;
            UploadProgram = device.UploadProgram;
            UploadSubProgram = device.UploadSubProgram;
            UploadFolder = device.UploadFolder;
            UploadNetworkFolder = device.UploadNetworkFolder;
            DownloadProgram = device.DownloadProgram;
            DownloadProgramRetries = device.DownloadProgramRetries;
            DownloadProgramInterval = device.DownloadProgramInterval;
            DownloadSubProgram = device.DownloadSubProgram;
            DownloadSubprogramRetries = device.DownloadSubprogramRetries;
            DownloadSubprogramInterval = device.DownloadSubprogramInterval ;
            UploadToNetworkFolder = device.UploadToNetworkFolder;
            ClearNetworkFolder = device.ClearNetworkFolder;
        }

        /// <summary>
        /// Leaves Guid.Empty, 0, false and null in the properties until a caller sets them.
        /// </summary>
        public ChannelDeviceDto()
        {
        }
    }
}
