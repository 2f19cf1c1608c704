/*
 * Exposes the signal configuration API for signals, triggers, time triggers, time periods,
 * notification handlers and fire history, plus lookup lists for editors. Nearly every action
 * forwards to one injected service and returns its result, so validation and persistence happen in
 * those services. Only GetSignalHandlerInfo queries the database context directly, projecting
 * handlers into DTOs. Save actions return a small id/name or id/text pair built from the stored
 * entity instead of the whole object. Failures from signal saving and from handler changes are
 * rethrown as BadHttpRequestException.
 */
using DORSANEX.Core;
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.Grid;
using DORSANEX.Messenger.Client.Models;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Collections.Generic;
using System.Linq;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.Contracts;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Every action in this controller requires the ManageSignals permission; no action overrides
    /// it.
    /// </summary>
    [Demand(DORSANEXPermission.ManageSignals)]
    [Route("api/[controller]")]
    public class SignalsController : Controller
    {
        /// <summary>
        /// Used only by GetSignalHandlerInfo, which reads handlers from the session instead of
        /// going through a service.
        /// </summary>
        private readonly IDatabaseContext dbContext;
        private readonly ISignalService signalService;
        private readonly ISignalEntityService signalEntityService;
        private readonly ISignalTriggerEntityService signalTriggerEntityService;
        private readonly ITimeTriggerEntityService timeTriggerEntityService;
        private readonly ISignalTimePeriodEntityService signalTimePeriodEntityService;
        /// <summary>
        /// Injected as a concrete class rather than an interface; it creates, updates and removes
        /// signal handlers and changes their user lists.
        /// </summary>
        private readonly SignalHandlerService signalHandlerService;
        private readonly ISignalHelperService signalHelperService;
        private readonly ISignalFireContextCollector signalFireContextCollector;

        public SignalsController(
            IDatabaseContext dbContext,
            ISignalService signalService,
            SignalHandlerService signalHandlerService,
            ISignalHelperService signalHelperService,
            ISignalFireContextCollector signalFireContextCollector,
            ISignalEntityService signalEntityService,
            ISignalTriggerEntityService signalTriggerEntityService,
            ITimeTriggerEntityService timeTriggerEntityService,
            ISignalTimePeriodEntityService signalTimePeriodEntityService)
        {
            this.dbContext = dbContext;
            this.signalService = signalService;
            this.signalHandlerService = signalHandlerService;
            this.signalHelperService = signalHelperService;
            this.signalFireContextCollector = signalFireContextCollector;
            this.signalEntityService = signalEntityService;
            this.signalTriggerEntityService = signalTriggerEntityService;
            this.timeTriggerEntityService = timeTriggerEntityService;
            this.signalTimePeriodEntityService = signalTimePeriodEntityService;
        }

        #region Provider

        /// <summary>
        /// Returns the signals as a tree built by the entity service; no filtering happens here.
        /// </summary>
        [HttpGet("get")]
        public IEnumerable<SignalTreeViewModel> Get()
        {
            return signalEntityService.GetTree();
        }

        /// <summary>
        /// Gets the possible siganl trigger infos.
        /// </summary>
        [HttpGet("getPossibleSignalTriggerInfos")]
        public IEnumerable<SignalTriggerInfo> GetPossibleSignalTriggerInfo([FromServices] IPossibleTriggerService possibleTriggerService)
        {
            // This service is resolved per request through FromServices, so unlike the other
            // dependencies it is not held in a field.
            return possibleTriggerService.GetAll();
        }

        /// <summary>
        /// Gets the device names.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="providerType">Type of the provider.</param>
        /// <param name="signalId">The signal id.</param>
        [HttpGet("getDeviceNames/{name}/{providerType}/{signalId}")]
        public string[] GetDeviceNames(
            string name,
            SignalProviderType providerType,
            long signalId)
        {
            // The route order is name, providerType, signalId, but the helper takes providerType
            // first; keep this mapping in step when either signature changes.
            return this.signalHelperService.GetDeviceNames(providerType, name, signalId);
        }

        /// <summary>
        /// Gets the indicator names.
        /// </summary>
        /// <param name="workCenterIds">The work center ids.</param>
        [HttpPost("getIndicatorNames")]
        public string[] GetIndicatorNames([FromBody] long[] workCenterIds)
        {
            // POST is used so the id array can travel in the body; the array is passed through
            // unchanged, empty or not.
            return this.signalHelperService.GetIndicatorNames(workCenterIds);
        }

        /// <summary>
        /// Gets the current signal state.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <exception cref="System.InvalidOperationException">Signal state was not found.</exception>
        [HttpPost("getCurrentSignalState")]
        public SignalStateInfo GetCurrentSignalState([FromBody] SignalStateRequest request)
        {
            var signalStateInfo = this.signalService.GetCurrentSignalState(request);

            // A null state from the service becomes an InvalidOperationException, so a missing
            // state never comes back as an empty body.
            if (signalStateInfo == null)
            {
                throw new InvalidOperationException("Signal state was not found.");
            }

            return signalStateInfo;
        }

        /// <summary>
        /// Gets the signal fire context.
        /// </summary>
        /// <param name="fireId">The fire id.</param>
        [HttpGet("getSignalFireContext/{fireId}")]
        public SignalFireContextModel GetSignalFireContext(long fireId)
        {
            // Takes the id of one fire, not of a signal; GetSignalFired lists the fires of a
            // signal.
            return this.signalFireContextCollector.GetSignalFireContext(fireId);
        }

        /// <summary>
        /// Gets the signal fired.
        /// </summary>
        /// <param name="signalId">The signal id.</param>
        /// <param name="gridOptions">The grid options.</param>
        [HttpPost("getSignalFired/{signalId}")]
        public GridRequestResult<SignalFireModel> GetSignalFired(
            long signalId,
            [FromBody] GridRequestOptions gridOptions)
        {
            // The collector's fires for the signal are wrapped with AsQueryable so
            // ToGridRequestResult can apply the posted grid options to them.
            return this.signalFireContextCollector.GetSignalFired(signalId).AsQueryable().ToGridRequestResult(gridOptions);
        }

        /// <summary>
        /// Gets the signal driver list.
        /// </summary>
        /// <param name="signalId">The signal id.</param>
        [HttpGet("getSignalDriverList/{signalId}")]
        public SignalDriverInfo[] GetSignalDriverList(long signalId)
        {
            return signalService.GetSignalDriverList(signalId);
        }

        /// <summary>
        /// Gets the message templates.
        /// </summary>
        [HttpGet("getMessageTemplates")]
        public IdNameModel[] GetMessageTemplates()
        {
            return this.signalHelperService.GetMessageTemplates();
        }

        /// <summary>
        /// Gets the signal time period.
        /// </summary>
        /// <param name="signalTimePeriodId">The signal time period id.</param>
        [HttpGet("getSignalTimePeriod/{signalTimePeriodId}")]
        public SignalTimePeriodDto GetSignalTimePeriod(long signalTimePeriodId)
        {
            return signalTimePeriodEntityService.Get(signalTimePeriodId);
        }

        /// <summary>
        /// Saves the time period.
        /// </summary>
        /// <param name="signalTimePeriod">The signal time period.</param>
        [HttpPost("saveSignalTimePeriod")]
        public SignalTimePeriodSaveResponse SaveSignalTimePeriod([FromBody]SignalTimePeriodDto signalTimePeriod)
        {
            // Update returns the stored entity. Its Id goes back so the caller learns the stored
            // id, and Text is that entity wrapped in SignalTimePeriod and formatted with ToString.
            var signalTimePeriodEntity = signalTimePeriodEntityService.Update(signalTimePeriod);
            return new SignalTimePeriodSaveResponse
            {
                Id = signalTimePeriodEntity.Id,
                Text = new SignalTimePeriod(signalTimePeriodEntity).ToString()
            };
        }

        /// <summary>
        /// Removes the time period.
        /// </summary>
        /// <param name="timePeriodId">The time period id.</param>
        [HttpPost("removeTimePeriod/{timePeriodId}")]
        public long RemoveTimePeriod(long timePeriodId)
        {
            signalTimePeriodEntityService.Delete(timePeriodId);
            // The requested id is echoed back once Delete returns; it carries no other result.
            return timePeriodId;
        }

        /// <summary>
        /// Gets the signal trigger.
        /// </summary>
        /// <param name="triggerId">The trigger id.</param>
        [HttpGet("getSignalTrigger/{triggerId}")]
        public SignalTriggerDto GetSignalTrigger(long triggerId)
        {
            return signalTriggerEntityService.Get(triggerId);
        }

        /// <summary>
        /// Saves the trigger.
        /// </summary>
        /// <param name="signalTriggerDto">The signal trigger model.</param>
        [HttpPost("saveSignalTrigger")]
        public IdNameModel SaveSignalTrigger([FromBody] SignalTriggerDto signalTriggerDto)
        {
            var signalTriggerEntity = signalTriggerEntityService.Update(signalTriggerDto);
            // Only the stored trigger's Id and Name are returned, not the full trigger.
            return new IdNameModel { Id = signalTriggerEntity.Id, Name = signalTriggerEntity.Name };
        }

        /// <summary>
        /// Removes the trigger.
        /// </summary>
        /// <param name="triggerId">The trigger id.</param>
        [HttpPost("removeTrigger/{triggerId}")]
        public string RemoveTrigger(long triggerId)
        {
            // The string produced by Delete is returned to the caller unchanged.
            return signalTriggerEntityService.Delete(triggerId);
        }

        /// <summary>
        /// Gets the time trigger.
        /// </summary>
        /// <param name="triggerId">The trigger id.</param>
        [HttpGet("getTimeTrigger/{triggerId}")]
        public TimeTriggerDto GetTimeTrigger(long triggerId)
        {
            return this.timeTriggerEntityService.Get(triggerId);
        }

        /// <summary>
        /// Saves the time trigger.
        /// </summary>
        /// <param name="dto">The view model.</param>
        [HttpPost("saveTimeTrigger")]
        public IdNameModel SaveTimeTrigger([FromBody] TimeTriggerDto dto)
        {
            var timeTriggerEntity = timeTriggerEntityService.Update(dto);
            // As with signal triggers, the saved time trigger is reduced to its Id and Name.
            return new IdNameModel { Id = timeTriggerEntity.Id, Name = timeTriggerEntity.Name };
        }

        /// <summary>
        /// Removes the time trigger.
        /// </summary>
        /// <param name="timeTriggerId">The trigger id.</param>
        [HttpPost("removeTimeTrigger/{timeTriggerId}")]
        public string RemoveTimeTrigger(long timeTriggerId)
        {
            // Returns whatever text the time trigger service's Delete produces.
            return timeTriggerEntityService.Delete(timeTriggerId);
        }

        /// <summary>
        /// Gets the signal.
        /// </summary>
        /// <param name="signalId">The signal id.</param>
        [HttpGet("getSignal/{signalId}")]
        public SignalDto GetSignal(long signalId)
        {
            return this.signalEntityService.Get(signalId);
        }

        /// <summary>
        /// Saves the signal.
        /// </summary>
        /// <param name="signalDto">The signal model.</param>
        [HttpPost("saveSignal")]
        public IdNameModel SaveSignal([FromBody] SignalDto signalDto)
        {
            // Only an InvalidOperationException from Update becomes a BadHttpRequestException with
            // a fixed message, which drops the original message; any other exception passes
            // through as is.
            try
            {
                var signalEntity = signalEntityService.Update(signalDto);
                return new IdNameModel { Id = signalEntity.Id, Name = signalEntity.Name };
            }
            catch (InvalidOperationException)
            {
                throw new BadHttpRequestException("Signal is invalid.");
            }
        }

        /// <summary>
        /// Copies the signal.
        /// </summary>
        /// <param name="signalId">The signal id.</param>
        [HttpPost("copySignal/{signalId}")]
        public void CopySignal(long signalId)
        {
            // No id of the copy is returned.
            signalEntityService.Copy(signalId);
        }

        /// <summary>
        /// Removes the signal.
        /// </summary>
        /// <param name="signalId">The signal id.</param>
        [HttpPost("removeSignal/{signalId}")]
        public string RemoveSignal(long signalId)
        {
            // The removal result string from the entity service is passed straight back.
            return signalEntityService.Delete(signalId);
        }

        /// <summary>
        /// Builds a projection over all notification handlers, then picks the one whose Id matches
        /// with Single, which throws when no handler or more than one has that id.
        /// </summary>
        [HttpGet("getSignalHandlerInfo/{id}")]
        public SignalHandlerDto GetSignalHandlerInfo(long id)
        {
            // TransportType is sent as its int value. Each Excel report setting is mapped with
            // Type fixed to Excel and ReportTemplateId exposed as TemplateGuid.
            return this.dbContext.Session.Query.All<NotificationSignalHandler>()
            .Select(x => new SignalHandlerDto
            {
                Id = x.Id,
                Name = x.Name,
                Description = x.Description,
                SignalId = x.Signal.Id,
                TransportType = (int)x.TransportType,
                MessageTemplateId = x.MessageTemplate.Id,
                UserIds = x.Users.Select(u => u.Id),
                EmailHandlerReportSettings = x.ExcelReportSettings.Select(e => new ExcelNotificationReportViewModel
                {
                    Id = e.Id,
                    Count = e.Count,
                    Type = NotificationReportType.Excel,
                    EndTime = e.EndTime,
                    Period = e.Period,
                    TemplateGuid = e.ReportTemplateId,
                    TemplateSettings = e.TemplateSettings,
                    SplitReportByDepartments = e.SplitReportByDepartments
                })
            }).Single(s => s.Id == id);
        }

        [HttpPost("updateSignalHandler")]
        public long UpdateSignalHandler([FromBody] SignalHandlerDto viewModel)
        {
            // Rejects the body when binding or validation failed, before any service call.
            if (!ModelState.IsValid)
            {
                throw new BadHttpRequestException("Signal handler is invalid.");
            }

            // An Id of 0 marks a new handler and goes to CreateHandler; any other Id updates the
            // existing handler.
            if (viewModel.Id == 0)
            {
                signalHandlerService.CreateHandler(viewModel);
            }
            else
            {
                signalHandlerService.UpdateHandler(viewModel);
            }

            // Returns viewModel.Id as it stands after the create or update call.
            return viewModel.Id;
        }

        /// <summary>
        /// Unlike the other signal endpoints, this one uses HTTP DELETE.
        /// </summary>
        [HttpDelete("removeSignalHandler/{id}")]
        public void RemoveSignalHandler(long id)
        {
            try
            {
                signalHandlerService.RemoveHandler(id);
            }
            catch (Exception exception)
            {
                // Any exception from removal is rewrapped with its message only, so its original
                // type and stack are not kept.
                throw new BadHttpRequestException(exception.Message);
            }

        }

        /// <summary>
        /// Adds the listed users to one handler; model-state failures and service exceptions both
        /// come out as BadHttpRequestException.
        /// </summary>
        [HttpPost("addUsersToSignalHandler/{signalHandlerId}")]
        public void AddUsersToSignalHandler(long signalHandlerId, [FromBody] long[] userIds)
        {
            if (!ModelState.IsValid)
            {
                throw new BadHttpRequestException("Signal handler users are invalid.");
            }
            try
            {
                signalHandlerService.AddUsersToSignalHandler(signalHandlerId, userIds);
            }
            catch (Exception exception)
            {
                throw new BadHttpRequestException(exception.Message);
            }
        }

        /// <summary>
        /// Mirrors AddUsersToSignalHandler but removes the listed users, with the same validation
        /// and exception wrapping.
        /// </summary>
        [HttpPost("removeUsersFromSignalHandler/{signalHandlerId}")]
        public void RemoveUsersFromSignalHandler(long signalHandlerId, [FromBody] long[] userIds)
        {
            if (!ModelState.IsValid)
            {
                throw new BadHttpRequestException("Signal handler users are invalid.");
            }
            try
            {
                signalHandlerService.RemoveUsersFromSignalHandler(signalHandlerId, userIds);
            }
            catch (Exception exception)
            {
                throw new BadHttpRequestException(exception.Message);
            }
        }

        [HttpGet("getHandlerTypes")]
        public IEnumerable<SelectItem<long>> GetHandlerTypes()
        {
            // Lists every MessageTransportType value. Id is its numeric value, Name comes from the
            // GetName extension, and Enum is the identifier text. The sequence is built lazily
            // when it is enumerated.
            return Enum.GetValues<MessageTransportType>()
                .Select(type => new SelectItem<long>
                {
                    Id = Convert.ToInt64(type),
                    Name = type.GetName(),
                    Enum = type.ToString()
                });
        }

        [HttpGet("getReportTypes")]
        public IEnumerable<SelectItem<long>> GetReportTypes()
        {
            // Excel is the only report type offered, and its Name and Enum are fixed strings
            // rather than read from the enum.
            return [
                new SelectItem<long> {
                    Id = Convert.ToInt64(NotificationReportType.Excel),
                    Name = "Excel",
                    Enum = "Excel"
                }
            ];
        }

        [HttpGet("getReportSettingTypeNames")]
        public ReportSettingTypeNameResponse[] GetReportSettingTypeNames()
        {
            // Pairs each report type with a default-constructed view model, which gives the client
            // an empty settings shape for Excel.
            return new ReportSettingTypeNameResponse[] {
                new ReportSettingTypeNameResponse {
                    ReportType = NotificationReportType.Excel,
                    Model = new ExcelNotificationReportViewModel()
                }
            };
        }
        #endregion
    }
}
