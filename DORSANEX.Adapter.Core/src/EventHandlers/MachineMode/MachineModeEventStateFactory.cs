/*
 * Builds the machine-mode handler state, reusing a given state or loading records that have no end
 * date. For each driver and channel, only the newest open record stays open; older ones are closed
 * and saved back.
 */
using System.Linq;

using DORSANEX.Adapter.Dto;
using DORSANEX.Core.Pipeline.Messages;
using DORSANEX.Core.Repository;

namespace DORSANEX.Adapter.Core.EventHandlers.MachineMode
{
	public class MachineModeEventStateFactory : IMessageHandlerStateFactory<MachineModeEventState>
	{
		private readonly IRepository<MachineModeRecordDto> repository;

		public MachineModeEventState Build(MachineModeEventState? currentState = null)
		{
			return currentState ?? new MachineModeEventState(GetUnfinished());
		}

		private Dictionary<(Guid driverId, int channel), MachineModeRecordDto> GetUnfinished()
		{
			var corrected = new List<MachineModeRecordDto>();
			var toCorrect = repository.Get()
				.Where(x => x.EndDate == null)
				.ToArray()
				.GroupBy(x => (x.DriverId, x.Channel))
				.ToDictionary(x => x.Key, x => x.OrderByDescending(v => v.Start).ToList());

			foreach (var kvp in toCorrect)
			{
				// Example: open starts 10:00, 09:00 and 08:00 give the 09:00 record an end of
				// 10:00 and the 08:00 record an end of 09:00.
				var closing = kvp.Value.First().Start;
				// ToArray copies the records so the list can be changed inside the loop.
				foreach (var rec in kvp.Value.Skip(1).ToArray())
				{
					rec.EndDate = closing;
					kvp.Value.Remove(rec);
					corrected.Add(rec);
					closing = rec.Start;
				}
			}

			repository.Update(corrected.ToArray());

			// Single holds because each group now keeps only its newest record.
			return toCorrect.ToDictionary(x => x.Key, x => x.Value.Single());
		}

		public MachineModeEventStateFactory(IRepository<MachineModeRecordDto> repository)
		{
			this.repository = repository;
		}
	}
}
