/*
 * Describes an event transport on a named server, with its rest and resending periods and
 * transport info.
 */
using System;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class ServerTransportModel
    {
        public string ServerName { get; set; }
        public string TransportName { get; set; }
        public TimeSpan RestPeriod { get; set; }
        public TimeSpan ResendingPeriod { get; set; }
        public EventTransportInfo EventTransportInfo { get; set; }
    }
}
