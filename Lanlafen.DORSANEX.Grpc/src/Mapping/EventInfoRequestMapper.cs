/*
 * Turns an array of contract events into one gRPC request, converting identifiers to strings,
 * timestamps to protobuf Timestamps and named fields through EventInfoValueSerializer. Events are
 * mapped one by one, so a bad event is logged and left out while the rest still go into the
 * request; an empty array gives an empty request.
 */
using Lanlafen.DORSANEX.Grpc.ProtoContracts;
using Contracts = Lanlafen.DORSANEX.Contracts;
using Microsoft.Extensions.Logging;
using Google.Protobuf.WellKnownTypes;
using System;

namespace Lanlafen.DORSANEX.Grpc.Mapping
{
    public class EventInfoRequestMapper
    {
        private readonly ILogger logger;

        public EventInfoRequestMapper(ILogger logger)
        {
            this.logger = logger;
        }

        public EventInfoRequest Map(Contracts.EventInfo[] events)
        {
            var message = new EventInfoRequest();
            foreach (Contracts.EventInfo evt in events)
            {
                try
                {
                    // Error is coalesced to an empty string because generated protobuf string
                    // setters reject null.
                    var item = new EventInfo
                    {
                        DriverIdentifier = evt.DriverIdentifier.ToString(),
                        DriverStateIdentifier = evt.DriverStateIdentifier.ToString(),
                        StateName = evt.StateName,
                        Error = evt.Error ?? "",
                        Class = (DriverDeviceClassEnum)evt.Class,
                        Number = evt.Number,
                        TimeStamp = Timestamp.FromDateTimeOffset(evt.TimeStamp)
                    };
                    if (evt.Names != null)
                    {
                        // Names and Values are read as parallel arrays; if Values is shorter, the
                        // index error is caught below and the whole event is dropped.
                        for (var i = 0; i < evt.Names.Length; i++)
                        {
                            EventInfoValueSerializer.AddFieldValue(item, evt.Names[i], evt.Values[i], logger);
                        }
                    }
                    message.EventInfo.Add(item);
                }
                catch (Exception ex)
                {
                    logger.LogError(ex, $"Fail to serialize (driver:{evt.DriverIdentifier} state:{evt.StateName}({evt.Class}:{evt.Number})");
                }
            }
            return message;
        }
    }
}
