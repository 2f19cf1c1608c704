/*
 * Pushes a client a processing program model for one equipment channel whenever a matching NC
 * program event arrives. Subscribe resolves the equipment's driver identifier inside a system
 * session, then filters the event stream by that driver and the requested channel and hands each
 * event to Handle. Handle calls Read, which builds the response inside a session from the control
 * program data service and the suitable product and program cache. Handle sends the response only
 * when Read returns one. Dispose ends the stream subscription that Subscribe stored.
 */
using System.Reactive.Linq;
using Lanlafen.DORSANEX.EventManager;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.Security;
using DORSANEX.Adapter.Contracts;
using DORSANEX.Core.Microservice.SignalR;
using NJsonSchema.Annotations;
using ImplicitUseTargetFlags = JetBrains.Annotations.ImplicitUseTargetFlags;

namespace Lanlafen.Aldelin.Host.DORSANEX;

[UsedImplicitly(ImplicitUseTargetFlags.WithMembers)]
public sealed class ProcessingProgramModelSubscription(
    IEventSource generalEventSource,
    ISystemSessionExecutor systemSessionExecutor,
    ControlProgramDataService controlProgramDataService,
    SuitableProductProgramTechnologyCache suitableProductProgramTechnologyCache,
    ILogger<ProcessingProgramModelSubscription> logger,
    ISignalRClient client,
    ProcessingProgramModelChangedParams request) : SignalRSubscription<ISignalRClient, ProcessingProgramModelChangedParams>(client, request)
{
    private IDisposable? subscription;
    public override void Subscribe()
    {
        // Starts as Guid.Empty and is filled inside the session. The stream filter below closes
        // over this local, so it compares against whatever value the session assigned.
        Guid driverIdentifier = Guid.Empty;
        
        systemSessionExecutor.Execute(
            () =>
            {
                // Read looks up the same equipment with FirstOrDefault and carries on when it is
                // missing.
                var equipment = Query.Single<Equipment>(Request.EquipmentId);
                driverIdentifier = equipment.DriverIdentifier;
            });
        
        subscription = generalEventSource
            .EventsIncludingPreviousOf<ObjectChanged<NCProgramEventInfo>>()
            .Where(x => x.NewValue.DriverIdentifier == driverIdentifier)
            .Where(x => x.NewValue.Number == Request.Channel)
            .Subscribe(x => Handle(x.NewValue));
    }

    /// <summary>
    /// Returns null when the event is null or belongs to another channel. Otherwise it returns a
    /// response for Request.EquipmentId, built within one session in TransactionMode.Normal.
    /// </summary>
    ProcessingProgramModelChangedResponse? Read(NCProgramEventInfo? processingProgramEventInfo)
    {
        return systemSessionExecutor.Execute(() =>
        {
            // Stays false when the equipment is not found, so the program name then comes from the
            // data service.
            bool isCustomTagPriority = false;
            var equipment = Query.All<Equipment>().FirstOrDefault(x => x.Id == Request.EquipmentId);
            if (equipment != null)
            {
                isCustomTagPriority = equipment.ParseNcDataType == ParseNcDataType.CustomTag;
            }
            if (processingProgramEventInfo != null 
                && processingProgramEventInfo.Number == Request.Channel)
            {
                var program = controlProgramDataService.GetProgramByNcProgramEvent(processingProgramEventInfo);
                // Only metatags whose behaviour is NcProgram or Technology are sent, reduced to
                // code and value.
                var metatags = controlProgramDataService
                    .GetProgramMetatags(program)
                    .Where(x => x.Behaviour is MetatagBehaviour.NcProgram or MetatagBehaviour.Technology)
                    .Select(x => new MetatagModel
                    {
                        Code = x.Code,
                        Value = x.Value
                    })
                    .ToArray();
                // MainProgram uses the program record's ControlProgramTag only when the equipment
                // parses NC data by custom tag and that tag is not blank. For example, a CustomTag
                // equipment with a whitespace tag, or any non-CustomTag equipment, falls back to
                // GetProgramName of the event's main program.
                var processingProgramModel = new ProcessingProgramModel
                {
                    MainProgram = isCustomTagPriority && !string.IsNullOrWhiteSpace(program?.ProcessingProgramRecord?.ControlProgramTag) ? program?.ProcessingProgramRecord?.ControlProgramTag : controlProgramDataService.GetProgramName(processingProgramEventInfo.MainProgram),
                    Status = processingProgramEventInfo.Status,
                    Number = processingProgramEventInfo.Number,
                    Timestamp = processingProgramEventInfo.TimeStamp,
                    Metatags = metatags
                };

                var info = suitableProductProgramTechnologyCache
                    .GetSuitableProductAndControlProgramInfos(
                        Request.EquipmentId, 
                        processingProgramEventInfo.Number, 
                        processingProgramEventInfo.MainProgram, 
                        null);

                var programVersion = info.Main.VersionOfControlProgram;
                var productVersion = info.Main.ProductVersion;
                // Program name and version are filled only when a control program version is
                // found. The product and technology fields also need a product version. Otherwise
                // those model fields keep their defaults.
                if (programVersion != null)
                {
                    processingProgramModel.ProgramName = programVersion.ControlProgramName;
                    processingProgramModel.ProgramVersionNumber = programVersion.VersionNumber;
                    if (productVersion != null)
                    {
                        processingProgramModel.ProductCode = productVersion.Code;
                        processingProgramModel.ProductName = productVersion.ProductName;
                        processingProgramModel.TechnologyVersionName = info.Main.TechnologyVersion?.Name;
                        processingProgramModel.ProductVersionNumber = productVersion.VersionNumber;
                        processingProgramModel.ProductVersionId = productVersion.Id;
                    }
                }

                return new ProcessingProgramModelChangedResponse
                {
                    EquipmentId = Request.EquipmentId,
                    ProcessingProgramModel = processingProgramModel
                };
            }
            return null;
        }, TransactionMode.Normal);
    }

    /// <summary>
    /// Errors from reading or sending are logged and not rethrown, so they do not escape the
    /// observer callback of the event stream.
    /// </summary>
    void Handle(NCProgramEventInfo processingProgramEventInfo)
    {
        try
        {
            var model = Read(processingProgramEventInfo);
            if (model != null)
            {
                Client.ProcessingProgramModelChanged(model);
            }
        }
        catch (Exception ex)
        {
            logger.LogError(ex, "Error handling subscription event");
        }
    }

    /// <summary>
    /// Does nothing when Subscribe never ran, since the field is then null.
    /// </summary>
    public override void Dispose() => subscription?.Dispose();
}
