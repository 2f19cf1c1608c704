/*
 * Keeps the lifecycle of tools: it registers a tool with its generated identifiers, moves it
 * between storage and magazine places, withdraws it, and builds a flat grid view. Every location
 * change follows one order: check the tool is not withdrawn, read one timestamp, close the current
 * location, record an action that names the previous location, open the new location under that
 * action, then point the tool at it. The tool's `ToolLocationId` is the shared state that ties
 * these steps together. Writes go through DTO repositories and helper services, while the grid and
 * the withdraw check query domain entities directly through the session.
 */
using System.Linq.Expressions;
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Repository;
using DORSANEX.Core.Services;
using DORSANEX.ToolManagement.Core.Models;
using DORSANEX.ToolManagement.Domain;
using DORSANEX.ToolManagement.Dto;
using Lanlafen.Core;
using Lanlafen.Orm;
using Tool = DORSANEX.ToolManagement.Dto.Tool;

namespace DORSANEX.ToolManagement.Core.Services
{
    public class ToolService
    {
        /// <summary>
        /// Used for direct queries on domain entities (the grid, the withdraw check and `Update`),
        /// which bypass the repositories.
        /// </summary>
        private readonly IDatabaseContext dbContext;
        /// <summary>
        /// Repository for tool DTOs; holds the `ToolLocationId` that every location change reads
        /// and rewrites.
        /// </summary>
        private readonly IRepositoryBase<Tool, Tool> entityService;
        private readonly ToolActionService toolActionService;
        private readonly ToolLocationService toolLocationService;
        /// <summary>
        /// Receives one row for each identifier the generator produces when a tool is added.
        /// </summary>
        private readonly IRepositoryBase<Dto.ToolGeneratedId, Dto.ToolGeneratedId> toolGeneratedIdRepository;
        private readonly GeneratorService generatorService;
        /// <summary>
        /// Single clock source. Each public operation reads it once, so its action and location
        /// rows carry the same timestamp.
        /// </summary>
        private readonly IDateTimeOffsetProvider dateTimeProvider;

        public ToolService(IDatabaseContext dbContext,
                           IRepositoryBase<Tool, Tool> toolRepository,
                           ToolActionService toolActionService,
                           ToolLocationService toolLocationService,
                           IRepositoryBase<Dto.ToolGeneratedId, Dto.ToolGeneratedId> toolGeneratedIdRepository,
                           GeneratorService generatorService,
                           IDateTimeOffsetProvider dateTimeProvider)
        {
            this.dbContext = dbContext;
            entityService = toolRepository;
            this.toolActionService = toolActionService;
            this.toolLocationService = toolLocationService;
            this.toolGeneratedIdRepository = toolGeneratedIdRepository;
            this.generatorService = generatorService;
            this.dateTimeProvider = dateTimeProvider;
        }

        public IQueryable<Tool> Get()
        {
            return entityService.Get();
        }

        public Tool? Get(long id)
        {
            return entityService.Get(id);
        }


        public IQueryable<ToolGrid> Grid()
        {
            // Only default generated ids take part in the join, so a tool's grid row shows its
            // default id and not the others.
            var gids = dbContext.Session.Query.All<Domain.ToolGeneratedId>().Where(x => x.IsDefault == true);
            var tooltypes = dbContext.Session.Query.All<Domain.ToolType>();
            var wtl = dbContext.Session.Query.All<Domain.WithdrawToolLocation>();
            var mtl = dbContext.Session.Query.All<Domain.MagazineToolLocation>();
            var stl = dbContext.Session.Query.All<Domain.StorageToolLocation>();

            // The chain of left joins keeps every tool even when a join finds no match. The first
            // join matches the tool's current location against withdraw locations only, so
            // `location` is non-null exactly when the tool is currently withdrawn. The magazine
            // and storage joins work the same way for their location kinds. At most one of the
            // three location joins matches for a given current location.
            var tti =
                dbContext.Session.Query.All<Domain.Tool>()
                    .LeftJoin(wtl, x => x.Location, y => (Domain.ToolLocation)y, (x, y) => new { tool = x, location = y })
                    .LeftJoin(gids, x => x.tool, y => y.Tool, (x, y) => new { x.tool, x.location, generatedId = y })
                    .LeftJoin(tooltypes, x => x.tool.ToolType, y => y, (x, y) => new
                                                                                 {
                                                                                     x.tool,
                                                                                     x.location,
                                                                                     x.generatedId,
                                                                                     toolType = y
                                                                                 })
                    .LeftJoin(mtl, x => (Domain.ToolLocation)x.tool.Location, y => y, (x, y) => new
                                                                                         {
                                                                                             x.tool,
                                                                                             x.location,
                                                                                             x.generatedId,
                                                                                             x.toolType,
                                                                                             magazine = y
                                                                                         })
                    .LeftJoin(stl, x => (Domain.ToolLocation)x.tool.Location, y => y, (x, y) => new
                                                                                         {
                                                                                             x.tool,
                                                                                             x.location,
                                                                                             x.generatedId,
                                                                                             x.toolType,
                                                                                             x.magazine,
                                                                                             storage = y
                                                                                         })
                ;


            // Each nested location object is built only when its join matched. For example, a tool
            // sitting in storage gets a `StorageLocation`, a null `MagazineLocation` and
            // `Withdrawed` false.
            return tti.Select(x => new ToolGrid
                                   {
                                       Id = x.tool.Id,
                                       Name = x.tool.Name,
                                       Description = x.tool.Description,
                                       DefaultGeneratedId = x.generatedId.Value,
                                       ToolTypeName = x.toolType.Name,
                                       Withdrawed = x.location != null,
                                       MagazineLocation = x.magazine != null
                                                              ? 
                                                              new MagazineLocation()
                                                              {
                                                                  EqupmentId = x.magazine.EquipmentId,
                                                                  MagazineNumber = x.magazine.MagazineNumber,
                                                                  MagazinePlaceNumber = x.magazine.MagazinePlaceNumber
                                                              }
                                                              : null,
                                       StorageLocation = x.storage != null
                                                             ? 
                                                             new Core.Models.Storage()
                                                             {                                                                    
                                                                 StorageLocationId = x.storage.StorageLocationId,
                                                                 StorageZoneId = x.storage.StorageZoneId,
                                                                 StorageUnitId = x.storage.StorageUnitId
                                                             }
                                                             : null,
                                       MeasuringPresetId = x.tool.ToolType.MeasuringPreset == null
                                                               ? (long?)null
                                                               : (long?)x.tool.ToolType.MeasuringPreset.Id
                                   });
        }
        
        /// <summary>
        /// Loads the domain tool by id and overwrites only its name and description; location and
        /// type are left untouched.
        /// </summary>
        public void Update(long toolId, string name, string description)
        {
            var dbTool = dbContext.Session.Query.Single<Domain.Tool>(toolId);
            
            dbTool.Name = name;
            dbTool.Description = description;
        }

        /// <summary>
        /// Creates the tool and its generated ids, records a registration action, then opens the
        /// first storage location under that action. No location is closed here, because a new tool
        /// has none.
        /// </summary>
        public Tool Register(Models.ToolRegistration toolRegistration)
        {
            var timestamp = dateTimeProvider.Now;

            var newTool = Add(new Tool
                              {
                                  Name = toolRegistration.Name,
                                  Description = toolRegistration.Description,
                                  ToolTypeId = toolRegistration.ToolTypeId
                              });

            var action = toolActionService.AddRegistrationAction(newTool.Id, toolRegistration.UserId, toolRegistration.Reason, timestamp);

            SetStorageToolLocation(newTool.Id, toolRegistration.StorageLocation, action.Id, timestamp);

            // Reads the tool again instead of returning `newTool`, so the result carries the
            // `ToolLocationId` set by `SetStorageToolLocation`.
            return entityService.Get(newTool.Id);
        }


        /// <summary>
        /// Example: tool 7 sits at location 40. The current location 40 is closed at time t. A move
        /// action is recorded with 40 as its previous location. A new storage location is then
        /// created under that action, and the tool's `ToolLocationId` becomes the new id.
        /// </summary>
        public void MoveToStorage(ToolMoveToStorage toolMove)
        {
            // Throws if the tool's current location is a withdraw location, and also (through
            // `GetCurrentLocation`) if the tool has no location at all.
            EnsureToolIsNowWithdrawed(toolMove.ToolId);

            var timestamp = dateTimeProvider.Now;
            // Closing must come before the new location is opened, because the closed id is what
            // the move action records as its source.
            var prevLocationId = CloseCurrentToolLocation(toolMove.ToolId, timestamp);

            var action = toolActionService.AddMoveAction(toolMove.ToolId,
                                                         toolMove.UserId,
                                                         prevLocationId,
                                                         toolMove.Reason,
                                                         timestamp);

            SetStorageToolLocation(toolMove.ToolId,
                                   toolMove.StorageLocation,
                                   action.Id,
                                   timestamp);
        }

        /// <summary>
        /// Follows the same steps as `MoveToStorage`, but opens a magazine place from the equipment
        /// id, magazine number and place number.
        /// </summary>
        public void MoveToMagazine(ToolMoveToMagazine toolMove)
        {
            EnsureToolIsNowWithdrawed(toolMove.ToolId);

            var timestamp = dateTimeProvider.Now;
            var prevLocationId = CloseCurrentToolLocation(toolMove.ToolId, timestamp);

            var action = toolActionService.AddMoveAction(toolMove.ToolId, 
                                                         toolMove.UserId,
                                                         prevLocationId,
                                                         toolMove.Reason,
                                                         timestamp);

            SetMagazineToolLocaiton(toolMove.ToolId,
                                    toolMove.MagazineLocation.EqupmentId,
                                    toolMove.MagazineLocation.MagazineNumber,
                                    toolMove.MagazineLocation.MagazinePlaceNumber,
                                    action.Id,
                                    timestamp);
        }

        /// <summary>
        /// Uses the same guard, so a tool already withdrawn cannot be withdrawn again.
        /// </summary>
        public void Withdraw(ToolWithdraw toolWithdraw)
        {
            EnsureToolIsNowWithdrawed(toolWithdraw.ToolId);

            var timestamp = dateTimeProvider.Now;
            // Reads the location id before closing it. `CloseCurrentToolLocation` reads and
            // returns the same id.
            var prevLocationId = GetCurrentLocation(toolWithdraw.ToolId);
            CloseCurrentToolLocation(toolWithdraw.ToolId, timestamp);

            var action = toolActionService.AddWithdrawAction(toolWithdraw.ToolId,
                                                             toolWithdraw.UserId,
                                                             prevLocationId,
                                                             toolWithdraw.Reason,
                                                             timestamp);

            SetWithdrawToolLocation(toolWithdraw.ToolId, action.Id, timestamp);
        }

        /// <summary>
        /// Reads the tool's current location id and checks whether a withdraw location with that id
        /// exists. If it does, the tool counts as withdrawn and an `InvalidOperationException` is
        /// thrown, which stops the calling operation before any row is written.
        /// </summary>
        private void EnsureToolIsNowWithdrawed(long toolId)
        {
            var currentToolLocation = GetCurrentLocation(toolId);
            var anyWithdrawLocation =
                dbContext.Session.Query.All<Domain.WithdrawToolLocation>()
                    .Where(x => x.Id == currentToolLocation)
                    .Any();

            if (anyWithdrawLocation)
            {
                throw new InvalidOperationException($"Tool {toolId} is withdrawed.");
            }
        }

        /// <summary>
        /// Saves the tool first, because each generated id row needs the new tool's `Id`.
        /// </summary>
        private Tool Add(Tool dto)
        {
            var newTool = entityService.Add(dto);

            // Asks the generator for the identifiers of the tool's type, passing the culture
            // "ru-RU". Each result becomes a `ToolGeneratedId` row whose `IsDefault` is copied
            // from its generator, and that flag is what the grid filters on. `Id` is set to 0 on
            // each new row.
            generatorService.GenerateToolIds(dto.ToolTypeId, "ru-RU")
                .ForEach(item => toolGeneratedIdRepository.Add(new Dto.ToolGeneratedId
                                                               {
                                                                   Id = 0,
                                                                   ToolId = newTool.Id,
                                                                   ToolIdGeneratorId = item.IdGenerator.Id,
                                                                   Value = item.Value,
                                                                   IsDefault = item.IdGenerator.IsDefault
                                                               }));
            return newTool;
        }

        /// <summary>
        /// The three `Set...` helpers differ only in which kind of location they create. All of
        /// them finish through `UpdateToolLocation`.
        /// </summary>
        private void SetStorageToolLocation(long toolId, Models.Storage storageLocation, long actionId, DateTimeOffset timestamp)
        {
            var newLocation = toolLocationService.AddStorageLocation(toolId, storageLocation, actionId, timestamp);

            UpdateToolLocation(newLocation, actionId);
        }

        /// <summary>
        /// The workcenter id argument receives the `EqupmentId` value from the caller.
        /// </summary>
        private void SetMagazineToolLocaiton(long toolId, long workcenterId, int magazineNumber, int magazinePlaceNumber, long actionId, DateTimeOffset timestamp)
        {
            var newLocation = toolLocationService.AddMagazineLocation(toolId, workcenterId, magazineNumber, magazinePlaceNumber, actionId, timestamp);

            UpdateToolLocation(newLocation, actionId);
        }
        
        private void SetWithdrawToolLocation(long toolId, long actionId, DateTimeOffset timestamp)
        {
            var newLocation = toolLocationService.AddWithdrawLocation(toolId, actionId, timestamp);

            UpdateToolLocation(newLocation, actionId);
        }

        /// <summary>
        /// First links the action to the new location through `SetTo`, so the action records both
        /// where the tool came from and where it went. Then it reloads the tool and stores the new
        /// location id on it. This is what later operations read as the current location.
        /// </summary>
        private void UpdateToolLocation(Dto.ToolLocation newLocation, long actionId)
        {
            toolActionService.SetTo(actionId, newLocation.Id);

            var toolToUpdate = entityService.Get(newLocation.ToolId);
            toolToUpdate.ToolLocationId = newLocation.Id;
            entityService.Update(toolToUpdate);
        }

        /// <summary>
        /// Throws `InvalidOperationException` when the tool has no location id. A tool that never
        /// received a location therefore cannot be moved or withdrawn.
        /// </summary>
        private long GetCurrentLocation(long toolId)
        {
            var toolToUpdate = entityService.Get(toolId);

            if (toolToUpdate.ToolLocationId == null)
            {
                throw new InvalidOperationException($"Tool location id is null for Tool {toolId}");
            }

            return toolToUpdate.ToolLocationId.Value;
        }

        /// <summary>
        /// Closes the current location at the given timestamp and returns its id, so callers can
        /// pass it to the action as the previous location.
        /// </summary>
        private long CloseCurrentToolLocation(long toolId, DateTimeOffset timestamp)
        {
            var locationId = GetCurrentLocation(toolId);
            toolLocationService.CloseLocation(locationId, timestamp);

            return locationId;
        }
    }


}
