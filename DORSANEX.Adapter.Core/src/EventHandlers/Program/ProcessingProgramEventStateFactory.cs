/*
 * Builds the ProcessingProgramEventState shared by program event handlers. A fresh build loads
 * open programs with their items and closes older open programs on the same driver and channel. It
 * then takes the newest by-counter production confirmation per equipment and channel and the
 * newest ended program per driver and channel. A passed-in state keeps its program and
 * confirmation data, and only equipment is reloaded. A fresh build also writes the closed programs
 * back to the repository.
 */
using System;
using System.Collections.Generic;
using DORSANEX.Adapter.Dto;
using DORSANEX.Core.Pipeline.Messages;
using DORSANEX.Core.Repository;
using System.Linq;
using System.Linq.Expressions;

namespace DORSANEX.Adapter.Core.EventHandlers.Program
{
	public class ProcessingProgramEventStateFactory : IMessageHandlerStateFactory<ProcessingProgramEventState>
	{
		private readonly IRepository<ProcessingProgramRecordDto> recordsRepository;
		private readonly IRepository<ProcessingProgramRecordItemDto> itemsRepository;
		private readonly IRepository<ProductionConfirmRecordDto> productionConfirmRepository;
		private readonly IRepository<EquipmentDto> equipmentRepository;
		private readonly IFillAssesmentTime fillAssesmentTime;

		private EquipmentsCollection GetEquipments()
		{
			var equipments = new List<EquipmentDto>();
			equipments.AddRange(equipmentRepository.Get());
			return new EquipmentsCollection(new System.Collections.ObjectModel.ReadOnlyCollection<EquipmentDto>(equipments));
		}

		private Dictionary<(long EquipmentId, int Channel), ProductionConfirmRecordDto> GetPreviousProductionConfirmations()
		{
			var previousProductionConfirmations = new
				Dictionary<(long EquipmentId, int Channel), ProductionConfirmRecordDto>();

			// Each distinct (equipment, channel) pair triggers one more query for its newest
			// record by TimeStamp, so two pairs mean three Get calls in all.
			var records = productionConfirmRepository.Get()
				.Where(x => x.ReleaseCountingType == Lanlafen.Aldelin.Host.DORSANEX.ReleaseCountingType.ByCounter);

			var groups = records.Select(x => new
			{
				EquipmentId = x.Equipment.Id,
				x.Channel
			}).Distinct()
				.ToArray();

			for (var index = 0; index < groups.Length; index++)
			{
				var group = groups[index];

				var record = productionConfirmRepository.Get()
					.Where(x => x.ReleaseCountingType == Lanlafen.Aldelin.Host.DORSANEX.ReleaseCountingType.ByCounter
								&& x.Equipment.Id == group.EquipmentId
								&& x.Channel == group.Channel
						)
					.OrderByDescending(x => x.TimeStamp)
					.FirstOrDefault();

				if (record is not null)
					previousProductionConfirmations.Add((group.EquipmentId, group.Channel), record);
			}

			return previousProductionConfirmations;
		}

		public (Dictionary<ProcessingProgramRecordDto, Stack<ProcessingProgramRecordItemDto>>,
			Dictionary<(Guid DriverId, int Channel),
				ProcessingProgramRecordDto>) GetUnfinishedPrograms()
		{
			#region get active programs

			// Only items whose program has no EndDate are loaded. Each program's items are pushed
			// oldest first, so the newest item sits on top of its stack.
			var activePrograms = itemsRepository.Get().Where(x => x.OwningProcessingProgram.EndDate == null)
				.ToArray()
				.GroupBy(x => x.OwningProcessingProgram.Id)
				.ToDictionary(x => x.First().OwningProcessingProgram,
					x => new Stack<ProcessingProgramRecordItemDto>(x.OrderBy(v => v.TimeStamp)));

			var processesources = new List<ProcessingProgramRecordDto>();

			// Open programs are grouped by driver and channel, newest Start first; only the first
			// in each group stays open.
			var currentPrograms = activePrograms.Keys.GroupBy(x => (x.DriverId, x.Channel))
				.ToDictionary(x => x.Key,
					x => x.ToList().OrderByDescending(v => v.Start).ToList());

			foreach (var item in currentPrograms)
			{
				// Each older program ends where the next newer one starts: for starts T3 > T2 >
				// T1, T2 ends at T3 and T1 ends at T2. Both leave the current and active sets and
				// get assessment time filled against an empty state.
				var lastEndDate = item.Value.First().Start;

				// ToArray copies the list because the loop removes items from item.Value while
				// iterating.
				foreach (var x in item.Value.Skip(1).ToArray())
				{
					x.EndDate = lastEndDate;
					item.Value.Remove(x);
					processesources.Add(x);

					activePrograms.Remove(x);
					lastEndDate = x.Start;

					fillAssesmentTime.Execute(x, ProcessingProgramEventState.BuildEmpty());
				}
			}

			recordsRepository.Update(processesources.ToArray());

			#endregion

			// Single holds because each group was trimmed to its newest program above.
			return (activePrograms, currentPrograms.ToDictionary(x => x.Key, x => x.Value.Single()));
		}

		private Dictionary<(Guid DriverId, int Channel), ProcessingProgramRecordDto> GetPreviousPrograms()
		{
			var previousPrograms = new
				Dictionary<(Guid DriverId, int Channel), ProcessingProgramRecordDto>();

			var records = recordsRepository.Get();

			var groups = records.Select(x => new
			{
				x.DriverId,
				x.Channel
			}).Distinct()
				.ToArray();

			foreach (var group in groups)
			{
				// Groups come from all records, open ones included, so a driver and channel with
				// no ended program finds nothing and is skipped below.
				var record = recordsRepository.Get().Where(x => x.EndDate != null
						&& x.DriverId == group.DriverId
						&& x.Channel == group.Channel)
					.OrderByDescending(x => x.EndDate).FirstOrDefault();

				if (record is not null)
					previousPrograms.Add((group.DriverId, group.Channel), record);
			}

			return previousPrograms;
		}

		public ProcessingProgramEventState Build(ProcessingProgramEventState currentState = null)
		{
			// Only equipment is reloaded here; the program maps and both confirmation maps are
			// reused as they are.
			if (currentState is not null)
				return new
					ProcessingProgramEventState(currentState.CurrentPrograms,
						currentState.CurrentProgramItems,
						currentState.PreviousProductionConfirmations,
						currentState.CurrentProductionConfirmations, GetEquipments(), currentState.PreviousPrograms);

			// This runs before GetPreviousPrograms, so the superseded programs are already given
			// an EndDate and saved when it reads.
			var unfinishedPrograms = GetUnfinishedPrograms();
			var activePrograms = unfinishedPrograms.Item1;

			return new ProcessingProgramEventState(unfinishedPrograms.Item2, activePrograms,
				GetPreviousProductionConfirmations(), new Dictionary<(long EquipmentId, int Channel), ProductionConfirmRecordDto>(),
				GetEquipments(), GetPreviousPrograms());
		}

		public ProcessingProgramEventStateFactory(IRepository<ProcessingProgramRecordDto> recordsRepository,
			IRepository<ProcessingProgramRecordItemDto> itemsRepository,
			IRepository<ProductionConfirmRecordDto> productionConfirmRepository,
			IRepository<EquipmentDto> equipmentRepository,
			IFillAssesmentTime fillAssesmentTime)
		{
			this.recordsRepository = recordsRepository;
			this.itemsRepository = itemsRepository;
			this.productionConfirmRepository = productionConfirmRepository;
			this.equipmentRepository = equipmentRepository;
			this.fillAssesmentTime = fillAssesmentTime;
		}
	}
}
