/*
 * Returns the magazines of one piece of equipment, each with its places, to authorized callers.
 * The action first asks IEquipmentDataService whether the equipment is available and stops with an
 * empty array if not. Otherwise it reads the Magazine and MagazinePlace devices owned by that
 * equipment, left-joined with their place-number attribute, in one query. It then nests the places
 * under their owning magazine in memory. The nested classes define the response shapes and related
 * equipment and tool-monitoring data.
 */
using DORSANEX.Core;
using DORSANEX.Core.DO;
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.Grid;
using DORSANEX.Core.Settings;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Collections.Generic;
using System.Linq;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Security;
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    [Authorize]
    [Route("api/[controller]")]
    public class MagazineController : Controller
    {
        private readonly IDatabaseContext dbContext;

        private readonly IEquipmentDataService equipmentDataService;

        /// <summary>
        /// The equipment id is taken from the URL path even though the verb is POST.
        /// </summary>
        [HttpPost("GetEqipmentMagazines/{equipmentId}")]
        public MagazineDto[] GetEqipmentMagazines(long equipmentId)
        {
            // Starting from an empty array means an unavailable equipment yields [] rather than
            // null.
            var equipmentMagazines = Array.Empty<MagazineDto>();
            
            if (!equipmentDataService.IsAvailableEquipment(equipmentId))
                return equipmentMagazines;

            // Both attribute spellings "Place Number" and "PlaceNumber" are matched. The left join
            // keeps devices that have neither, giving them a null PlaceNumber, and a device
            // matching more than one attribute row appears once per match. ToArray runs the query
            // once, so the nesting below works on loaded rows without querying again. For example,
            // magazine 5 with places 7 and 8 whose owner device is 5 becomes one entry with two
            // places, and a magazine with no places gets an empty Places list.
            var magazines = dbContext.Session.Query.All<Device>()
                      .Where(d => (d.Class == DriverDeviceClass.Magazine || d.Class == DriverDeviceClass.MagazinePlace) && d.Owner.Id == equipmentId)
                      .LeftJoin(dbContext.Session.Query.All<DeviceAttribute>()
                      .Where(x => x.Name == "Place Number" || x.Name == "PlaceNumber"),
                          x => x, y => y.Device,
                          (x, y) => new { x.Id, OwnerDeviceId = x.OwnerDevice.Id, x.Class, x.Name, Number = x.Identifier, PlaceNumber = y.Value })
                      .ToArray();

            // Only Magazine rows become top-level entries. A MagazinePlace becomes a place only
            // when its owner device id matches a loaded magazine, so places whose owner is not on
            // this equipment are dropped.
            equipmentMagazines = magazines.Where(x => x.Class == DriverDeviceClass.Magazine)
                .Select(x => new MagazineDto()
                {
                     Id = x.Id,
                     Name = x.Name,
                     Number = x.Number,
                     Places = magazines.Where(y => y.Class == DriverDeviceClass.MagazinePlace && y.OwnerDeviceId == x.Id)
                     .Select(y => new MagazinePlaceDto { Id = y.Id, Name = y.Name, Number = y.Number, PlaceNumber = y.PlaceNumber })
                     .ToList()
                }).ToArray();

            // Each magazine's Number comes from the device Identifier, and each place keeps its
            // own Identifier alongside the attribute's PlaceNumber.
            return equipmentMagazines;
        }

        public MagazineController(IDatabaseContext dbContext, IEquipmentDataService equipmentDataService)
        {
            this.dbContext = dbContext;
            this.equipmentDataService = equipmentDataService;
        }

        [JsonExcludeTypeInfo]
        public class EquipmentMagazineDto
        {
            public long Id { get; set; }
            public string Name { get; set; }

            public List<MagazineDto> Magazines { get; set; }
        }

        [JsonExcludeTypeInfo]
        public class MagazineDto
        {
            public long Id { get; set; }

            public int Number { get; set; }
            public string Name { get; set; }

            public List<MagazinePlaceDto> Places { get; set; }
        }

        [JsonExcludeTypeInfo]
        public class MagazinePlaceDto
        {
            public long Id { get; set; }

            public int Number { get; set; }

            /// <summary>
            /// Kept as the raw attribute value string; null when the place device has no matching
            /// attribute.
            /// </summary>
            public string PlaceNumber { get; set; }

            public string Name { get; set; }

        }

        public class EquipmentMonitoringDto
        {
            public Dictionary<int, ToolMonitoringDto> Tools { get; set; }
        }

        public class ToolMonitoringDto
        {
            public DateTimeOffset StartDate { get; set; }

            public int ToolNumber { get; set; }

            public string ToolId { get; set; }

            public ToolState State { get; set; }

            public List<ToolEdgeMonitoringDto> Edges { get; set; }
        }

        public class ToolEdgeMonitoringDto
        {
            public int Edge { get; set; }
            public ToolMonitoringType MonitoringType { get; set; }
            public double PreWarning { get; set; }
            public double Remaining { get; set; }
            public double Desired { get; set; }
        }
    }
}
