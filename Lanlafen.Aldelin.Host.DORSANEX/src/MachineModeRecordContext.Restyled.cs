using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.Caching;
using DORSANEX.Core.Services;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
	public partial class MachineModeRecordContext : RecordContextBase<MachineModeRecord, MachineModeRecordModel, ContextKey>
	{
		/// <summary>
		/// Each context type has one static cache shared by all its instances.
		/// </summary>
		protected override MemoryCache Cache => cache;
		protected override Func<MachineModeRecord, MachineModeRecordModel> GetModel => r => new MachineModeRecordModel(r);
		/// <summary>
		/// ID конкретного события внутри базы, возможно получить по имени региона драйвера,
		/// далее по имени события ищем в subevents
		/// </summary>
		public override string ModelEventLogId => "MachineModeRecord";

		/// <summary>
		/// Вытаскиваем записи по модели из внутриглобалльной памяти.
		/// </summary>
		/// <param name="key"></param>
		/// <param name="period"></param>
		/// <param name="fromQuery"></param>
		/// <returns></returns>
		protected override List<MachineModeRecordModel> GetModelRecordsFromAnotherSourceOutsidePeriod(ContextKey key, CacheContextDatePeriod period, bool fromQuery = false)
		{
			// When fromQuery is set the base source is used. Otherwise records come from the
			// diagram cache service, filtered to those overlapping the period.
			return fromQuery
				? base.GetModelRecordsFromAnotherSourceOutsidePeriod(key, period, false)
				: diagramCacheService.GetMachineModeEvents(key)
					.Where(r => r.StartDate < period.End && (r.EndDate == null || r.EndDate > period.Start)).ToList();
		}

		/// <summary>
		/// Запрос по записям в базе, который потом можно отсортировать
		/// </summary>
		/// <param name="key"></param>
		/// <param name="startDate"></param>
		/// <param name="endDate"></param>
		/// <returns></returns>
		protected override IQueryable<MachineModeRecord> GetEntityRecordsQuery(ContextKey key, DateTimeOffset startDate, DateTimeOffset endDate)
		{
			// Overlap test: a record starting before the end and either open or ending after the
			// start. Records that only touch the edge are excluded.
			return Query.All<MachineModeRecord>()
				.Where(r =>
				 r.DriverIdentifier == key.DriverIdentifier &&
				 r.Number == key.Channel &&
				 r.StartDate < endDate &&
				 (r.EndDate == null || r.EndDate > startDate))
				 .OrderBy(r => r.Id);
		}

		public MachineModeRecordContext(DiagramCacheService diagramCacheService, IDateTimeOffsetProvider dateTimeOffsetProvider) :base(dateTimeOffsetProvider)
		{
			this.diagramCacheService = diagramCacheService;
		}

		static MachineModeRecordContext()
		{
			// The cache is created once per process and shared by every instance.
			cache = new MemoryCache("machineModeRecordContext");
		}
	}
}
