/*
 * Records where a tool is over time: in a machine magazine slot, in a storage place, or withdrawn.
 * Each stay is one record with a Start and an optional End. Reads query the three domain entity
 * kinds through the database session and project each kind into the shared ToolLocationGrid row,
 * using expression maps built in the constructor. Writes go through DTO repositories: the Add
 * methods open a record with End left null, and CloseLocation later sets End on a record found by
 * id. Nothing here checks that a tool has only one open record at a time.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Repository;
using DORSANEX.ToolManagement.Core.Models;
using DORSANEX.ToolManagement.Dto;

namespace DORSANEX.ToolManagement.Core.Services
{
    public class ToolLocationService
    {
        private readonly IDatabaseContext dbContext;
        /// <summary>
        /// CloseLocation reads and updates through this base ToolLocation repository rather than
        /// through one of the kind-specific ones.
        /// </summary>
        private readonly IRepositoryBase<Dto.ToolLocation, Dto.ToolLocation> toolLocationRepository;
        private readonly IRepositoryBase<Dto.StorageToolLocation, Dto.StorageToolLocation> storageToolLocationRepository;
        private readonly IRepositoryBase<Dto.MagazineToolLocation, Dto.MagazineToolLocation> magazineToolLocationRepository;

        private readonly IRepositoryBase<Dto.WithdrawLocation, Dto.WithdrawLocation> withdrawToolLocationRepository;
        /// <summary>
        /// These are expression trees rather than delegates, so Select on the session's IQueryable
        /// takes the Expression overload. Each map fills Id, ActionId, Start and End, plus only the
        /// part that fits its kind.
        /// </summary>
        Expression<Func<Domain.MagazineToolLocation, ToolLocationGrid>> magazineMap;
        Expression<Func<Domain.StorageToolLocation, ToolLocationGrid>> storageMap;
        Expression<Func<Domain.WithdrawToolLocation, ToolLocationGrid>> withdrawMap;

        /// <summary>
        /// Runs three separate queries and materializes each with ToArray before concatenating. The
        /// returned IQueryable therefore wraps an in-memory sequence, so any further filtering by a
        /// caller runs in memory, not in the database. Sorting by Start descending puts the newest
        /// stay first, whatever its kind. For example, a magazine stay starting at 10:00 and a
        /// storage stay starting at 12:00 come back storage first.
        /// </summary>
        public IQueryable<ToolLocationGrid> GridForTool(long toolId)
        {
            var magazineResult = dbContext.Session.Query.All<Domain.MagazineToolLocation>()
                .Where(x => x.Tool.Id == toolId)
                .Select(magazineMap).ToArray();
            var storageResult = dbContext.Session.Query.All<Domain.StorageToolLocation>()
                .Where(x => x.Tool.Id == toolId)
                .Select(storageMap).ToArray();
            var withdrawResult = dbContext.Session.Query.All<Domain.WithdrawToolLocation>()
                .Where(x => x.Tool.Id == toolId)
                .Select(withdrawMap).ToArray();
            return magazineResult.Concat(storageResult).Concat(withdrawResult).AsQueryable().OrderByDescending(x=>x.Start);
        }
        /// <summary>
        /// Tries magazine, then storage, then withdraw records, stopping at the first match, so it
        /// runs one to three queries. If the same Id existed in more than one kind, the magazine
        /// row would win. It returns null when no kind has the id.
        /// </summary>
        public ToolLocationGrid Get(long toolLocationId)
        {

            var magazineLoc = dbContext.Session.Query.All<Domain.MagazineToolLocation>()
                .Where(x => x.Id == toolLocationId)
                .Select(magazineMap).FirstOrDefault();
            if (magazineLoc != null)
                return magazineLoc;

            var storageLoc = dbContext.Session.Query.All<Domain.StorageToolLocation>()
                .Where(x => x.Id == toolLocationId)
                .Select(storageMap).FirstOrDefault();
            if (storageLoc != null)
                return storageLoc;

            var withdrawLoc = dbContext.Session.Query.All<Domain.WithdrawToolLocation>()
                .Where(x => x.Id == toolLocationId)
                .Select(withdrawMap).FirstOrDefault();
            if (withdrawLoc != null)
                return withdrawLoc;

            return null;
        }

        internal Dto.StorageToolLocation AddStorageLocation(long toolId, Storage storageLocation, long actionId, DateTimeOffset timestamp)
        {
            // At least one of the three storage ids must be set, and any combination is accepted;
            // for example, only StorageZoneId works. A null storageLocation fails here with a
            // NullReferenceException before the ArgumentException check.
            if (!storageLocation.StorageUnitId.HasValue && !storageLocation.StorageZoneId.HasValue && !storageLocation.StorageLocationId.HasValue)
                throw new ArgumentException("Either StorageUnitId or StorageZoneId or StorageLocationId must be set.");
            // Id is passed as 0 and End as null, so the record starts open. The method returns
            // whatever the repository's Add returns.
            return storageToolLocationRepository.Add(new Dto.StorageToolLocation()
            {
                Id = 0,
                ToolId = toolId,
                StorageLocationId = storageLocation.StorageLocationId,
                StorageUnitId = storageLocation.StorageUnitId,
                StorageZoneId = storageLocation.StorageZoneId,
                ActionId = actionId,
                Start = timestamp,
                End = null
            });

        }
        /// <summary>
        /// The equipment, magazine and place numbers are stored as given, with no range or
        /// existence checks here.
        /// </summary>
        internal Dto.MagazineToolLocation AddMagazineLocation(long toolId, long equipmentId, int magazineNumber, int magazinePlaceNumber, long actionId, DateTimeOffset timestamp)
        {
            return magazineToolLocationRepository.Add(new Dto.MagazineToolLocation()
            {
                Id = 0,
                ToolId = toolId,
                EquipmentId = equipmentId,
                MagazineNumber = magazineNumber,
                MagazinePlaceNumber = magazinePlaceNumber,
                ActionId = actionId,
                Start = timestamp,
                End = null
            });
        }
        /// <summary>
        /// A withdraw record carries no place data; the grid marks it only through Withdrawed =
        /// true.
        /// </summary>
        internal Dto.WithdrawLocation AddWithdrawLocation(long toolId, long actionId, DateTimeOffset timestamp)
        {
            return withdrawToolLocationRepository.Add(new Dto.WithdrawLocation()
            {
                Id = 0,
                ToolId = toolId,
                ActionId = actionId,
                Start = timestamp,
                End = null
            });
        }
        /// <summary>
        /// Overwrites End unconditionally, so closing an already closed record replaces its earlier
        /// End. Nothing checks that timestamp is after Start.
        /// </summary>
        internal void CloseLocation(long locationId, DateTimeOffset timestamp)
        {
            var loc = toolLocationRepository.Get(locationId);
            loc.End = timestamp;
            toolLocationRepository.Update(loc);
        }

        public ToolLocationService(IDatabaseContext dbContext,
            IRepositoryBase<Dto.ToolLocation, Dto.ToolLocation> toolLocationRepository,
            IRepositoryBase<Dto.StorageToolLocation, Dto.StorageToolLocation> storageToolLocationRepository,
            IRepositoryBase<Dto.MagazineToolLocation, Dto.MagazineToolLocation> magazineToolLocationRepository,
            IRepositoryBase<Dto.WithdrawLocation, Dto.WithdrawLocation> withdrawToolLocationRepository)
        {
            // ActionId comes through the Action navigation property rather than a stored id
            // column, unlike the magazine and storage ids, which are read directly.
            magazineMap = x => new ToolLocationGrid()
            {
                Id = x.Id,
                ActionId = x.Action.Id,
                Start = x.Start,
                End = x.End,
                MagazineLocation = new MagazineLocation()
                {
                    EqupmentId = x.EquipmentId,
                    MagazineNumber = x.MagazineNumber,
                    MagazinePlaceNumber = x.MagazinePlaceNumber
                }
            };
            storageMap = x => new ToolLocationGrid()
            {
                Id = x.Id,
                ActionId = x.Action.Id,
                Start = x.Start,
                End = x.End,
                StorageLocation = new Models.Storage()
                {
                    StorageLocationId = x.StorageLocationId,
                    StorageUnitId = x.StorageUnitId,
                    StorageZoneId = x.StorageZoneId
                }
            };
            // Withdraw rows leave MagazineLocation and StorageLocation unset, so a grid consumer
            // can tell the three kinds apart by which of these is present.
            withdrawMap = x => new ToolLocationGrid()
            {
                Id = x.Id,
                ActionId = x.Action.Id,
                Start = x.Start,
                End = x.End,
                Withdrawed = true
            };
            this.dbContext = dbContext;
            this.toolLocationRepository = toolLocationRepository;
            this.storageToolLocationRepository = storageToolLocationRepository;
            this.magazineToolLocationRepository = magazineToolLocationRepository;
            this.withdrawToolLocationRepository = withdrawToolLocationRepository;
        }
    }
}
