/*
 * Supplies machine state events to the shared record-context base. It defines how to read
 * MachineStateRecord rows for one driver and channel, how to turn them into
 * MachineStateEventModel, which cache to use, and how to read the same events from the diagram
 * cache service instead. The static MemoryCache is created once for the type and shared by every
 * instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.Caching;
using DORSANEX.Core.Services;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
	public partial class MachineStateRecordContext : RecordContextBase<MachineStateRecord, MachineStateEventModel, ContextKey>
	{
		protected override MemoryCache Cache => cache;
		protected override Func<MachineStateRecord, MachineStateEventModel> GetModel => r => new MachineStateEventModel(r);
		public override string ModelEventLogId => "MachineStateEvent";

		/// <summary>
		/// Запрос по записям в базе, который потом можно отсортировать
		/// </summary>
		/// <param name="key"></param>
		/// <param name="startDate"></param>
		/// <param name="endDate"></param>
		/// <returns></returns>
		protected override IQueryable<MachineStateRecord> GetEntityRecordsQuery(ContextKey key, DateTimeOffset startDate, DateTimeOffset endDate)
		{
			// Overlap test: a record counts if it starts before endDate and is still open or ends
			// after startDate. With a 10:00–11:00 window, a 09:30–10:15 record is included and one
			// ending exactly at 10:00 is not. Ordering by Id gives a stable order.
			return Query.All<MachineStateRecord>()
				.Where(r =>
					r.DriverIdentifier == key.DriverIdentifier &&
					r.Number == key.Channel &&
					r.StartDate < endDate &&
					(r.EndDate == null || r.EndDate > startDate))
				.OrderBy(r => r.Id);
		}

		/// <summary>
		/// Вытаскиваем записи по модели из внутриглобалльной памяти.
		/// </summary>
		/// <param name="key"></param>
		/// <param name="period"></param>
		/// <param name="fromQuery"></param>
		/// <returns></returns>
		protected override List<MachineStateEventModel> GetModelRecordsFromAnotherSourceOutsidePeriod(ContextKey key, CacheContextDatePeriod period, bool fromQuery = false)
		{
			// When fromQuery is set, the call goes to the base implementation with false;
			// otherwise the cached events from the diagram cache service are filtered with the
			// same overlap rule as the database query.
			return fromQuery
				? base.GetModelRecordsFromAnotherSourceOutsidePeriod(key, period, false)
				: diagramCacheService.GetMachineStateEvents(key)
					.Where(r => r.StartDate < period.End && (r.EndDate == null || r.EndDate > period.Start)).ToList();
		}

		/// <summary>
		/// This constructor leaves downtimeReasonService unassigned.
		/// </summary>
		public MachineStateRecordContext([NotNull] DiagramCacheService diagramCacheService, IDateTimeOffsetProvider dateTimeOffsetProvider) : base(dateTimeOffsetProvider)
		{
			this.diagramCacheService = diagramCacheService;
		}

		public MachineStateRecordContext(
			[NotNull] DiagramCacheService diagramCacheService,
			[NotNull] IDowntimeReasonService downtimeReasonService,
			IDateTimeOffsetProvider dateTimeOffsetProvider
			) : base(dateTimeOffsetProvider)
		{
			this.diagramCacheService = diagramCacheService;
			this.downtimeReasonService = downtimeReasonService;
		}

		static MachineStateRecordContext()
		{
			cache = new MemoryCache("machineStateRecordContext");
		}
	}
}
