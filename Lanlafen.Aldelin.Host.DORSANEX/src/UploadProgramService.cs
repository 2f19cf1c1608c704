/*
 * Sends a control program to a machine driver through the channel manager of the equipment's
 * server, optionally selects it afterwards, and journals the outcome. The program comes either
 * from a version record, whose stored bytes are used directly, or from a document link, whose
 * media stream is copied into memory. Both paths build a request in
 * CreateUploadProgramRequestInfo, which checks the driver setup and the channel permission and
 * picks the extra info and the target folder. They then pass through InnerUploadProgram, which
 * uploads, selects, and writes an event record in a finally block.
 */
using DORSANEX.Core.Services;

using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.DorsanexClient;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.Security;

using SP = Lanlafen.Aldelin.Host.Security.SessionExtensions;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class UploadProgramService(IDorsanexChannelManagerResolver dorsanexChannelManagerResolver,
        ICommonSessionExecutor sessionExecutor,
        IChannelExceptionProcessor channelExceptionProcessor,
        DocumentLinkLoader documentLinkLoader,
        IChannelDeviceService channelDeviceService,
        IDateTimeOffsetProvider timeProvider) : IUploadProgramService
{
    private readonly IDorsanexChannelManagerResolver dorsanexChannelManagerResolver =
        dorsanexChannelManagerResolver ?? throw new ArgumentNullException(nameof(dorsanexChannelManagerResolver));

    private readonly ICommonSessionExecutor sessionExecutor =
        sessionExecutor ?? throw new ArgumentNullException(nameof(sessionExecutor));

    /// <summary>
    /// The document-link variant goes through Upload with activate true, so activation follows the
    /// same path as a plain upload.
    /// </summary>
    public void UploadAndActivate(Equipment equipment, JobDocumentLink link, int channel)
    {
        Upload(equipment, link, channel, true);

    }

    public void UploadAndActivate(Equipment equipment, VersionOfControlProgram versionOfControlProgram, int channel)
    {
        InnerUpload(equipment, versionOfControlProgram, channel, true);
    }

    public void Upload(Equipment equipment, VersionOfControlProgram versionOfControlProgram, int channel)
    {
        InnerUpload(equipment, versionOfControlProgram, channel, false);
    }

    /// <summary>
    /// All version-based entry points funnel into InnerUpload and differ only in the activate flag.
    /// </summary>
    public void Upload(Equipment equipment, VersionOfControlProgram versionOfControlProgram, int channel, bool activate)
    {
        InnerUpload(equipment, versionOfControlProgram, channel, activate);
    }

    public void Upload(Equipment equipment, JobDocumentLink link, int channel, bool activate)
    {
        // The whole stream is read into a byte array because the request carries the program as
        // bytes, and the source stream is disposed once it has been copied.
        var mediaStream = documentLinkLoader.GetMediaStream(link.Link);
        byte[] data;
        using (var memoryStream = new MemoryStream())
        {
            mediaStream.Stream.CopyTo(memoryStream);
            data = memoryStream.ToArray();
        }
        mediaStream.Stream.Dispose();
        // The media stream's file name becomes the request's ProgramName.
        var request = CreateUploadProgramRequestInfo(mediaStream.FileName, data, channel, equipment);

        // Passing link.Id with the Document source lets the journal step reload the link by id.
        InnerUploadProgram(equipment, link.Id, ControlProgramSource.Document, request, activate);
    }

    private void InnerUpload(Equipment equipment,
                                VersionOfControlProgram versionOfControlProgram, int channel, bool activate)
    {
        // A version supplies its file name and stored bytes directly, so there is no stream to
        // copy.
        var request = CreateUploadProgramRequestInfo(versionOfControlProgram.FileName, versionOfControlProgram.File.Data,
            channel, equipment);
        InnerUploadProgram(equipment, versionOfControlProgram.Id, ControlProgramSource.VersionOfControlProgram, request,
            activate);
    }

    private void InnerUploadProgram(Equipment equipment, long programSourceId, ControlProgramSource controlProgramSource,
        UploadProgramRequestInfo uploadProgramRequestInfo, bool activate)
    {
        // The manager and driver id are fetched before the try block, so a failure here escapes
        // without an event record.
        var channelManager = dorsanexChannelManagerResolver.GetChannelManager(equipment.Server.Name);
        var driverIdentifier = equipment.DriverIdentifier;
        
        // Declared outside the try block so the finally block can tell success from failure and
        // record the message.
        Exception exception = null;
        try
        {
            channelManager.UploadProgram(driverIdentifier, uploadProgramRequestInfo);
            if (activate)
            {
                // Selection happens only after a successful upload; if the upload throws, nothing
                // is selected.
                channelManager.SelectProgram(driverIdentifier, uploadProgramRequestInfo.ProgramInfo);
            }
        }
        catch (Exception e)
        {
            // The caught exception is replaced by the processor's result, and that result is both
            // rethrown and journaled.
            exception = channelExceptionProcessor.ProcessException(e);
            throw exception;
        }
        finally
        {
            // Runs on success and on failure alike, writing the record through the session
            // executor under the current user's SID; if this block throws, its exception is the
            // one the caller sees instead of the upload's.
            var currentUser = Orm.Session.Current.GetCurrentUser();
            sessionExecutor.Execute(currentUser.SID, () =>
            {
                switch (controlProgramSource)
                {
                    case ControlProgramSource.VersionOfControlProgram
                        :
                        var vocp = Orm.Query.Single<VersionOfControlProgram>(programSourceId);
                        // Records Success when nothing was caught, otherwise Error with the
                        // processed exception's message, together with the channel, the activate
                        // flag and the current time.
                        new ControlProgramEventRecord(vocp, driverIdentifier, uploadProgramRequestInfo.ProgramInfo.Channel,
                            exception == null
                                ? ControlProgramEventRecordStatus.Success
                                : ControlProgramEventRecordStatus.Error,
                            activate, exception?.Message, timeProvider.Now);
                        break;
                    case ControlProgramSource.Document:
                        var link = Orm.Query.Single<JobDocumentLink>(programSourceId);
                        // Same record for a document link, reloaded by the id passed from Upload.
                        new ControlProgramEventRecord(link, driverIdentifier, uploadProgramRequestInfo.ProgramInfo.Channel,
                            exception == null
                                ? ControlProgramEventRecordStatus.Success
                                : ControlProgramEventRecordStatus.Error,
                            activate, exception?.Message, timeProvider.Now);
                        break;
                }
            });
        }

    }

    private UploadProgramRequestInfo CreateUploadProgramRequestInfo(string programName, byte[] data, int channel, Equipment equipment)
    {
        // A missing server or an empty driver Guid stops the upload before any driver call, and
        // the exception names the equipment.
        if (equipment.Server == null || equipment.DriverIdentifier == Guid.Empty)
            throw new DORSANEXEquipmentDriverNotSpecifiedException(equipment.Name);
       
            var channelDeviceInfo = channelDeviceService.GetChannelDeviceInfo(equipment.DriverIdentifier, channel);

            // Channels whose device info disallows uploads are rejected with a localized message.
            if (!channelDeviceInfo.UploadProgram)
                throw new Exception(ResourceManager.GetString("UploadNotAllowedForThisDevice"));

            var driverDescription = dorsanexChannelManagerResolver.GetChannelManager(equipment.Server.Name).GetDriverDescription(equipment.DriverIdentifier);
            ProgramInfo programInfo;
            // The driver type picks the extra info: Heidenhain530 and Heidenhain640 get
            // HeidenhainProgramExtraInfo, and every other type gets the generic ProgramExtraInfo.
            if (driverDescription.Type is DorsanexDriverType.Heidenhain530 or DorsanexDriverType.Heidenhain640)
            {
                programInfo = new ProgramInfo
                {
                    ProgramName = programName,
                    ExtraInfo = new HeidenhainProgramExtraInfo()
                };
            }
            else
            {
                programInfo = new ProgramInfo
                {
                    ProgramName = programName,
                    ExtraInfo = new ProgramExtraInfo()
                };
            }
            // The channel is set after the branch so both kinds of ProgramInfo carry it, and
            // InnerUploadProgram later reads it back for the event record.
            programInfo.Channel = channel;


            // Folder example: with UploadToNetworkFolder true, the request targets
            // UploadNetworkFolder with IsNetworkFolder true; with it false, it targets
            // UploadFolder. ClearNetworkFolder is copied unchanged.
            return new UploadProgramRequestInfo
            {
                ProgramInfo = programInfo,
                ProgramData = data,
                Folder = channelDeviceInfo.UploadToNetworkFolder
                    ? channelDeviceInfo.UploadNetworkFolder
                    : channelDeviceInfo.UploadFolder,
                IsNetworkFolder = channelDeviceInfo.UploadToNetworkFolder,
                ClearNetworkFolder = channelDeviceInfo.ClearNetworkFolder
            };
    }
}
