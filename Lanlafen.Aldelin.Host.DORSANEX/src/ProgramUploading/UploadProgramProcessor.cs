/*
 * Uploads one control program to an equipment driver on a DORSANEX server and records the outcome.
 * The factory holds the shared dependencies and builds a processor bound to a given cancellation
 * token. ProcessAsync drives an UploadItem through its lifecycle: it skips items that already
 * carry an error and cancels when the item or the token asks. Otherwise it starts the item, builds
 * the request with UploadProgramRequestFactory, uploads it and completes the item.
 * InnerUploadProgramAsync sends the program, selects it on Asserting drivers, and writes a control
 * program event under the initiator's session whether the upload succeeded or failed.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX.ProgramUploading
{
    /// <summary>
    /// Captures the dependencies once; Create adds only the cancellation token, so every processor
    /// it builds uses the same service instances.
    /// </summary>
    public class UploadProgramProcessorFactory
    {
        private readonly UploadProgramRequestFactory requestFactory;
        private readonly ILogger<UploadProgramProcessor> logger;
        private readonly ControlProgramEventFactory controlProgramEventFactory;
        private readonly IDorsanexServerSettingsRestClient dorsanexServerSettingsRestClient;
        private readonly IDorsanexServerEndpointProvider dorsanexServerEndpointProvider;
        private readonly IChannelExceptionProcessor channelExceptionProcessor;
        private readonly ISecurityPermissionService securityPermissionService;
        private readonly ICommonSessionExecutor sessionExecutor;

        public UploadProgramProcessorFactory(
            ControlProgramEventFactory controlProgramEventFactory,
            IDorsanexServerSettingsRestClient dorsanexServerSettingsRestClient,
            IDorsanexServerEndpointProvider dorsanexServerEndpointProvider,
            IChannelExceptionProcessor channelExceptionProcessor,
            ISecurityPermissionService securityPermissionService,
            ICommonSessionExecutor sessionExecutor,
            UploadProgramRequestFactory requestFactory,
            ILogger<UploadProgramProcessor> logger)
        {
            this.controlProgramEventFactory = controlProgramEventFactory;
            this.dorsanexServerSettingsRestClient = dorsanexServerSettingsRestClient;
            this.dorsanexServerEndpointProvider = dorsanexServerEndpointProvider;
            this.channelExceptionProcessor = channelExceptionProcessor;
            this.securityPermissionService = securityPermissionService;
            this.sessionExecutor = sessionExecutor;
            this.requestFactory = requestFactory;
            this.logger = logger;
        }

        /// <summary>
        /// The token is fixed for the processor's lifetime. It is checked between steps and passed
        /// to each settings client call.
        /// </summary>
        public UploadProgramProcessor Create(CancellationToken cancellationToken)
        {
            return new UploadProgramProcessor(
                controlProgramEventFactory,
                dorsanexServerSettingsRestClient,
                dorsanexServerEndpointProvider,
                channelExceptionProcessor,
                securityPermissionService,
                sessionExecutor,
                requestFactory,
                logger,
                cancellationToken);
        }
    }

    public class UploadProgramProcessor
    {
        private readonly UploadProgramRequestFactory requestFactory;
        private readonly ControlProgramEventFactory controlProgramEventFactory;
        private readonly IDorsanexServerSettingsRestClient dorsanexServerSettingsRestClient;
        private readonly IDorsanexServerEndpointProvider dorsanexServerEndpointProvider;
        private readonly IChannelExceptionProcessor channelExceptionProcessor;
        private readonly ISecurityPermissionService securityPermissionService;
        private readonly ICommonSessionExecutor sessionExecutor;
        private readonly ILogger<UploadProgramProcessor> logger;
        private readonly CancellationToken cancellationToken;

        public UploadProgramProcessor(
            ControlProgramEventFactory controlProgramEventFactory,
            IDorsanexServerSettingsRestClient dorsanexServerSettingsRestClient,
            IDorsanexServerEndpointProvider dorsanexServerEndpointProvider,
            IChannelExceptionProcessor channelExceptionProcessor,
            ISecurityPermissionService securityPermissionService,
            ICommonSessionExecutor sessionExecutor,
            UploadProgramRequestFactory requestFactory,
            ILogger<UploadProgramProcessor> logger,
            CancellationToken cancellationToken)
        {
            this.controlProgramEventFactory = controlProgramEventFactory;
            this.dorsanexServerSettingsRestClient = dorsanexServerSettingsRestClient;
            this.dorsanexServerEndpointProvider = dorsanexServerEndpointProvider;
            this.channelExceptionProcessor = channelExceptionProcessor;
            this.securityPermissionService = securityPermissionService;
            this.sessionExecutor = sessionExecutor;
            this.requestFactory = requestFactory;
            this.logger = logger;
            this.cancellationToken = cancellationToken;
        }

        /// <summary>
        /// Adds the exception's message to the item before TryComplete, so the item already carries
        /// the error when it completes. The log gets the full exception and the context message.
        /// </summary>
        private void CompleteWithError(UploadItem item, Exception error, string message)
        {
            item.AddError(error.Message);

            logger.LogError(error, message);

            item.TryComplete();
        }

        public async Task ProcessAsync(UploadItem uploadItem)
        {
            // An item that already has an error is completed without Start being called and
            // without any upload.
            if (uploadItem.HasError)
            {
                uploadItem.TryComplete();
                return;
            }

            // Cancellation is checked before Start, so a cancelled item is cancelled without ever
            // being started.
            if (uploadItem.IsCancellationRequested || cancellationToken.IsCancellationRequested)
            {
                uploadItem.Cancel();
                return;
            }

            uploadItem.Start();

            UploadProgramRequestInfo uploadProgramRequestInfo;

            try
            {
                // Building can fail, for example when no driver is set or the device does not
                // allow this kind of upload. The error goes onto the item instead of escaping into
                // the queue's read loop, which awaits this method.
                uploadProgramRequestInfo = requestFactory.Create(uploadItem);
            }
            catch (Exception ex)
            {
                CompleteWithError(uploadItem, ex, $"Build upload request error. Driver: {uploadItem.WorkCenterName}; " +
                                                  $"Channel: {uploadItem.WorkCenterChannel}; " +
                                                  $"Program: {uploadItem.ProgramItemName} ({uploadItem.ProgramItemFileName})");
                
                return;
            }

            // Checked again because cancellation may have been requested while the request was
            // being built.
            if (uploadItem.IsCancellationRequested || cancellationToken.IsCancellationRequested)
            {
                uploadItem.Cancel();
                return;
            }

            try
            {
                await InnerUploadProgramAsync(uploadItem.WorkCenterServerId, uploadItem.WorkCenterDriverIdentifier,
                    uploadItem.ProgramItemId, uploadItem.ProgramItemSource, uploadProgramRequestInfo,
                    uploadItem.InitiatorSid);
            }
            catch (Exception ex)
            {
                // Upload failures, already passed through the channel exception processor, are
                // caught here so the queue goes on with later items.
                CompleteWithError(uploadItem, ex, $"Upload error. Driver: {uploadItem.WorkCenterName}; " +
                                                          $"Channel: {uploadItem.WorkCenterChannel}; " +
                                                          $"Program: {uploadItem.ProgramItemName} ({uploadItem.ProgramItemFileName})");
                
                return;
            }

            uploadItem.TryComplete();
        }

        protected async Task InnerUploadProgramAsync(
            long serverId, 
            Guid driverIdentifier,
            long programSourceId,
            ControlProgramSource controlProgramSource,
            UploadProgramRequestInfo uploadProgramRequestInfo, string initiatorSid)
        {
            // These returns come before the try, so a cancellation at this point raises nothing
            // and writes no event.
            if (cancellationToken.IsCancellationRequested)
                return;
            
            var endpoint = dorsanexServerEndpointProvider.GetById(serverId);

            if (cancellationToken.IsCancellationRequested)
                return;
            
            // A blank initiator falls back to the system user, so the event is still written under
            // a session identity.
            initiatorSid = string.IsNullOrWhiteSpace(initiatorSid) ? User.SystemUser : initiatorSid;

            // Stays null on success; the finally block uses it to choose the event's status and
            // message.
            Exception inner = null;
            
            try
            {
                await dorsanexServerSettingsRestClient.UploadProgramAsync(endpoint, driverIdentifier, uploadProgramRequestInfo,
                    cancellationToken);

                // Selection runs only after a successful upload, and a failure in it is reported
                // and recorded just like an upload error.
                await CheckDriverInfoAndActivateAsync(endpoint, driverIdentifier, uploadProgramRequestInfo.ProgramInfo);
            }
            catch (Exception ex)
            {
                // The processed exception, not the original one, is both rethrown and recorded, so
                // the caller and the event carry the same message.
                inner = channelExceptionProcessor.ProcessException(ex);

                throw inner;
            }
            finally
            {
                var status = inner == null
                    ? ControlProgramEventRecordStatus.Success
                    : ControlProgramEventRecordStatus.Error;

                // Runs in the finally block, so the event is written for both outcomes. An
                // exception thrown while writing it would replace any upload exception being
                // rethrown.
                sessionExecutor.Execute(initiatorSid, () =>
                {
                    controlProgramEventFactory.Create(controlProgramSource, programSourceId,
                        driverIdentifier, uploadProgramRequestInfo.ProgramInfo.Channel,
                        status, false, inner?.Message);
                });
            }
        }

        /// <summary>
        /// Only drivers that report the Asserting type get the uploaded program selected; for any
        /// other type the upload alone finishes the work.
        /// </summary>
        private async Task CheckDriverInfoAndActivateAsync(DorsanexServerEndpoint endpoint, Guid driverIdentifier,
            ProgramInfo programInfo)
        {
            var driverInfo = await dorsanexServerSettingsRestClient.GetDriverInfoAsync(endpoint, driverIdentifier, cancellationToken);

            if (driverInfo.Type == DorsanexDriverType.Asserting)
            {
                await dorsanexServerSettingsRestClient.SelectProgramAsync(endpoint, driverIdentifier, programInfo,
                    cancellationToken);
            }
        }
    }
}
