/*
 * Manages the stages of a technology version and the equipment and equipment groups linked to
 * them, working on entities in the current ORM session. Creating, removing and reordering stages
 * keeps each version's Order values contiguous by shifting neighbouring stages. Equipment and
 * group links are added with duplicate ids skipped, and removed by the id of the linked equipment
 * or group. Listing a stage's links filters direct equipment through the equipment data service.
 */
using AutoMapper;
using DORSANEX.Core.Localization;
using DORSANEX.Core.Services;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class TechnologyStageService : ReadonlyServiceBase<TechnologyStage, TechnologyStageThinModel>, ITechnologyStageService
    {
        private readonly ITechnologyEditorDataMapper technologyEditorDataProvider;
        private readonly IEquipmentDataService equipmentDataService;

        #region Implementation of ITechnologyStageService

        /// <summary>
        /// Collects the ids of equipment linked directly to the stage plus the work centres of
        /// every linked group, then lets the equipment data service return the ones it reports as
        /// available; Union drops ids reached both ways.
        /// </summary>
        private IEnumerable<EquipmentIdent> GetAvaliableEquipments(long stageId)
        {
            var stageEquipmentSource = Session.Current.Query.All<TechnologyStageEquipment>()
                .Where(se => se.Stage.Id == stageId);
            var equipmentIds = stageEquipmentSource
                .Where(se => se.Equipment != null)
                .Select(se => se.Equipment.Id)
                .Union(stageEquipmentSource.Where(se => se.Group != null)
                    .SelectMany(se => se.Group.WorkCentres, (_, wc) => wc.Id)
                    ).ToArray();
            return equipmentDataService.GetAvailableEquipments<EquipmentIdent>(equipmentIds);
        }
        
        public TechnologyStageThinModel Create(TechnologyVersion technologyVersion, string name)
        {
			// AsEnumerable makes Max run in memory, and DefaultIfEmpty makes a version with no
			// stages yield 0, so its first stage gets Order 1.
			var maxOrder = Session.Current.Query.All<TechnologyStage>()
				.Where(stage => stage.TechnologyVersion == technologyVersion)
				.AsEnumerable()
				.Select(stage => stage.Order)
                .DefaultIfEmpty()
                .Max();

            var order = maxOrder + 1;

            var stage = new TechnologyStage
			{
				TechnologyVersion = technologyVersion, 
				Name = name, 
				Order = order 
			};

            return mapper.Map<TechnologyStageThinModel>(stage);
        }

        public void Remove(long stageId)
        {
            var stage = GetEntity(stageId);

            // The job check runs before anything changes, so a failing check leaves the stage and
            // its neighbours' orders as they were.
            stage.EnsureHasNoJobsAndJobRuns();
            
            var order = stage.Order;
            var version = stage.TechnologyVersion;

            stage.Remove();

			// Closes the gap left by the removed stage by moving every stage at or after its order
			// down one; removing order 2 from 1,2,3,4 turns 3 and 4 into 2 and 3.
			foreach (var s in version.Stages.OrderBy(s => s.Order).ToArray())
			{
				if (s.Order >= order)
					s.Order--;
			}
        }

        public WorkCenterGroupItemModel[] GetStageWorkCenterItems(long stageId)
        {
            // Groups are always returned, but a directly linked work centre appears only if its id
            // is in this available set; a group's Path is empty.
            var availableWorkCenters = GetAvaliableEquipments(stageId).Select(x => x.Id).ToHashSet();
            return Session.Current.Query.All<TechnologyStageEquipment>().Where(link => link.Stage.Id == stageId)
                .ToArray()
                .Select(link => new WorkCenterGroupItemModel
                {
                    Id = link.Equipment is not null ? link.Equipment.Id : link.Group.Id,
                    Name = link.Equipment is not null ? link.Equipment.Name : link.Group.Name,
                    Type = link.Equipment is not null ? WorkCenterGroupItemType.WorkCenter : WorkCenterGroupItemType.WorkCenterGroup,
                    Path = link.Equipment is not null ? link.Equipment.Department.Path : String.Empty
                })
                .Where(item => item.Type == WorkCenterGroupItemType.WorkCenterGroup || availableWorkCenters.Contains(item.Id))
                .ToArray();
        }

        public void AddEquipment(long stageId, long[] list)
        {
            var stage = GetEntity(stageId);
            // Seeding the set with ids already linked makes HashSet.Add return false both for
            // existing links and for ids repeated in list, so this method links each equipment at
            // most once.
            var equipmentIds = new HashSet<long>(stage.StageEquipments.Where(se => se.Equipment != null).Select(se => se.Equipment.Id));
            foreach (var equipmentId in list)
            {
                if (equipmentIds.Add(equipmentId))
                {
                    var equipment = Session.Current.Query.Single<Equipment>(equipmentId);
                    stage.StageEquipments.Add(new TechnologyStageEquipment(stage, equipment));
                }
            }
        }

        public void AddEquipmentGroup(long stageId, long[] list)
        {
            var stage = GetEntity(stageId);
            // Same duplicate filter as AddEquipment, applied to group ids.
            var equipmentGroupLinks = new HashSet<long>(stage.StageEquipments.Where(se => se.Group != null).Select(se => se.Group.Id));
            foreach (var equipmentId in list)
            {
                if (equipmentGroupLinks.Add(equipmentId))
                {
                    var equipmentGroup = Session.Current.Query.Single<ReferenceBookOfGroupOfWorkingCenters>(equipmentId);
                    stage.StageEquipments.Add(new TechnologyStageEquipment(stage, equipmentGroup));
                }
            }
        }

        public void RemoveEquipment(long stageId, long[] itemIds)
        {
            var stage = Session.Current.Query.Single<TechnologyStage>(stageId);
            // Keys each link by its equipment id, or by its group id when no equipment is set, so
            // itemIds may mix both kinds; the matched links are then selected by their own ids and
            // passed to the session for removal.
            var links = new Dictionary<long, TechnologyStageEquipment>();
            foreach (var link in stage.StageEquipments)
            {
                if (link.Equipment is not null)
                {
                    links[link.Equipment.Id] = link;
                }
                else
                {
                    links[link.Group.Id] = link;
                }
            }
            var linkIds = links
                .Where(p => itemIds.Contains(p.Key))
                .Select(x => x.Value.Id)
                .ToHashSet();
            var itemsToDelete = stage.StageEquipments
                .Where(x => linkIds.Contains(x.Id));
            Session.Current.Remove(itemsToDelete);
        }

        public bool ReorderStage(long id, int order)
        {
            // Returns false with no change when the order is unchanged. Otherwise the stage is
            // parked at int.MaxValue while the stages between its old and new places shift one
            // step, walked so each moves into a slot already vacated, and it then takes the new
            // order. Moving 2 to 4 in 1..5 turns 3,4 into 2,3; moving 4 to 2 turns 3,2 into 4,3.
            var stage = Session.Current.Query.SingleOrDefault<TechnologyStage>(id);
            var oldOrder = stage.Order;
            if (oldOrder == order)
            {
                return false;
            }
            stage.Order = int.MaxValue;
            var stages = stage.TechnologyVersion.Stages.ToArray();
            if (oldOrder < order)
            {
                foreach(var st in stages.Where(s => s.Order > oldOrder && s.Order <= order).OrderBy(x => x.Order))
                {
                    st.Order--;
                }
            }
            else
            {
                foreach (var st in stages.Where(s => s.Order < oldOrder && s.Order >= order).OrderByDescending(x => x.Order))
                {
                    st.Order++;
                }
            }
            stage.Order = order;
            return true;
        }

        #endregion

        #region Constructors
        public TechnologyStageService(
            IEquipmentDataService equipmentDataService,
            ITechnologyEditorDataMapper technologyEditorDataProvider,
            ICommonProfileMapper mapper) : base(mapper)
        {
            this.equipmentDataService = equipmentDataService;
            this.technologyEditorDataProvider = technologyEditorDataProvider;
        }
        #endregion
    }
}
