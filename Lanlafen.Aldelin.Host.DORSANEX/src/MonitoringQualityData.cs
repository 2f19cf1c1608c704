/*
 * Holds server and equipment counts and total, availability and production durations as doubles.
 * Their unit is not fixed in this class.
 */
#nullable enable
using DORSANEX.Core.Microservice;
using Microsoft.Extensions.Logging;
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class MonitoringQualityData
    {
        public int ServerCount { get; set; }
        public int EquipmentCount { get; set; }
        public double TotalDuration { get; set; }
        public double ServersAvailableDuration { get; set; }
        public double EquipmentsAvailableDuration { get; set; }
        public double EquipmentsProductionOutOfAvailableDuration { get; set; }
    }
}
