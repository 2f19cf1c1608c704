/*
 * Turns an UploadItem into the request sent to the DORSANEX server. It first checks that a driver
 * is set and that the channel's device allows this kind of upload. Subprogram versions need
 * UploadSubProgram, and every other source needs UploadProgram. The destination is the network
 * folder when the device uploads to one, otherwise the plain upload folder.
 */
using System;
using DORSANEX.Core.Localization;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX.ProgramUploading
{
    public class UploadProgramRequestFactory
    {
        private readonly IChannelDeviceService channelDeviceService;
        private readonly ILocalizationService<LocalizationResources> localizer;

        public UploadProgramRequestFactory(
            IChannelDeviceService channelDeviceService,
            ILocalizationService<LocalizationResources> localizer)
        {
            this.channelDeviceService = channelDeviceService;
            this.localizer = localizer;
        }

        public UploadProgramRequestInfo Create(UploadItem uploadItem)
        {
            // An empty driver id fails before any device lookup is made.
            if (uploadItem.WorkCenterDriverIdentifier == Guid.Empty)
            {
                throw new DORSANEXEquipmentDriverNotSpecifiedException();
            }

            var isSubProgram = uploadItem.ProgramItemSource == ControlProgramSource.SubprogramVersion;
            
            var channelDeviceDto = channelDeviceService.GetChannelDeviceInfo(uploadItem.WorkCenterDriverIdentifier, uploadItem.WorkCenterChannel);

            // Only one flag is checked per item. For example, a subprogram sent to a device that
            // allows subprograms but not programs is accepted.
            if (!isSubProgram && !channelDeviceDto.UploadProgram)
            {
                throw new Exception(localizer.Translate("programUploadNotAllowedForThisDevice"));
            }

            if (isSubProgram && !channelDeviceDto.UploadSubProgram)
            {
                throw new Exception(localizer.Translate("subprogramUploadNotAllowedForThisDevice"));
            }

            var programInfo = new ProgramInfo
            {
                ProgramName = uploadItem.ProgramItemFileName,
                ExtraInfo = new ProgramExtraInfo(),
                Channel = uploadItem.WorkCenterChannel,
            };

            // ClearNetworkFolder is passed on exactly as set on the device, even when the upload
            // goes to the plain folder.
            return new UploadProgramRequestInfo
            {
                ProgramInfo = programInfo,
                ProgramData = uploadItem.ProgramItemData,
                Folder = channelDeviceDto.UploadToNetworkFolder ? channelDeviceDto.UploadNetworkFolder : channelDeviceDto.UploadFolder,
                IsNetworkFolder = channelDeviceDto.UploadToNetworkFolder,
                ClearNetworkFolder = channelDeviceDto.ClearNetworkFolder
            };
        }
    }
}
