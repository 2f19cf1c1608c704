/*
 * Provides reusable query filters for event sets, applied as expressions so they can run inside
 * the query provider.
 */
using System;
using System.Linq;
using System.Linq.Expressions;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
	internal static class EventExtensions
	{
		public static IQueryable<T> ByDriver<T>(this IQueryable<T> source, Guid driverIdentifier) where T : IEvent
		{
			return source.Where(x => x.DriverIdentifier == driverIdentifier);
		}

		public static IQueryable<MachineStatisticsEvent> HasData(this IQueryable<MachineStatisticsEvent> source)
		{
			// Keeps a statistics event only if at least one of its part count or time counters is
			// non-zero, so all-zero records are dropped.
			return source
				.Where(x => x.TotalNumberOfMachinedParts != 0
				            || x.AutomaticOperationTime != TimeSpan.Zero
				            || x.CuttingTime != TimeSpan.Zero
				            || x.PowerOnPeriod != TimeSpan.Zero);
		}
	}
}
