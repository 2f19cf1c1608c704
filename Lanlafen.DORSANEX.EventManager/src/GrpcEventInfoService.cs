/*
 * gRPC endpoint that receives batches of protobuf event infos, maps each one to a contracts
 * EventInfo and hands them one at a time to the injected IServerEventHandler. Mapping copies the
 * header fields and fills Names and Values as parallel arrays, one slot per Data entry, decoding
 * each value with EventInfoValueSerializer. A message that fails to map is logged as JSON and
 * dropped, and the rest of the batch continues.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using global::Grpc.Core;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Mapping = Lanlafen.DORSANEX.Grpc.Mapping;
using ProtoContracts = Lanlafen.DORSANEX.Grpc.ProtoContracts;

namespace Lanlafen.DORSANEX.EventManager;

public class GrpcEventInfoService(
    IServerEventHandler eventHandler,
    ILogger logger
    ) : ProtoContracts.EventInfoService.EventInfoServiceBase
{
    private readonly IServerEventHandler eventHandler = eventHandler;
    private readonly ILogger logger = logger;

    private Contracts.EventInfo Map(ProtoContracts.EventInfo grpcEventInfo)
    {
        // Guid.Parse throws on a malformed identifier; SendEventEnfo catches this for each item so
        // one bad message does not reject the batch.
        var eventInfo = new Contracts.EventInfo
        {
            Class = (Contracts.DriverDeviceClass)grpcEventInfo.Class,
            Error = grpcEventInfo.Error,
            DriverIdentifier = Guid.Parse(grpcEventInfo.DriverIdentifier),
            DriverStateIdentifier = Guid.Parse(grpcEventInfo.DriverStateIdentifier),
            StateName = grpcEventInfo.StateName,
            Number = grpcEventInfo.Number,
            TimeStamp = grpcEventInfo.TimeStamp.ToDateTimeOffset(),
            Names = new string[grpcEventInfo.Data.Count],
            Values = new Object[grpcEventInfo.Data.Count]
        };
        for (int i = 0; i < grpcEventInfo.Data.Count; ++ i)
        {
            eventInfo.Names[i] = grpcEventInfo.Data[i].Name;
            eventInfo.Values[i] = Mapping.EventInfoValueSerializer.GetFieldValue(grpcEventInfo, i, logger);
        }
        return eventInfo;
    }
    
    public override Task<ProtoContracts.EventInfoResponse> SendEventEnfo(ProtoContracts.EventInfoRequest grpcRequest, ServerCallContext context)
    {
        // A request already cancelled on arrival returns a cancelled task before any mapping, so
        // none of its events reach the handler. The deadline test only chooses which warning is
        // logged.
        if (context.CancellationToken.IsCancellationRequested)
        {
            if (context.Deadline != DateTime.MaxValue && context.Deadline <= DateTime.UtcNow)
            {
                logger.LogWarning("Request cancelled due to deadline exceeded.");
            }
            else
            {
                logger.LogWarning("Request was cancelled.");
            }
            return Task.FromCanceled<ProtoContracts.EventInfoResponse>(context.CancellationToken);
        }
        
        
        var eventInfos = new List<Contracts.EventInfo>(grpcRequest.EventInfo.Count);
        foreach (var protoInfo in grpcRequest.EventInfo)
        {
            try
            {
                Contracts.EventInfo eventInfo = Map(protoInfo);
                eventInfos.Add(eventInfo);
            }
            catch (Exception ex)
            {
                var serInfo = JsonConvert.SerializeObject(protoInfo);
                logger.LogError(ex, "Grpc EventInfo deserialization error, EventInfo: {EventInfoJson}", serInfo);
            }
        }
                

        // Handling starts only after the whole batch is mapped. An exception from OnEvent is not
        // caught here, and it stops the remaining events.
        foreach (Contracts.EventInfo eventInfo in eventInfos)
        {
            eventHandler.OnEvent(eventInfo);
        }
        return Task.FromResult(new ProtoContracts.EventInfoResponse());
    }
}
