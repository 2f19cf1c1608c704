using System;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
	/// <summary>
	/// Period boundaries of a moment, kept in the moment's own offset. An end is the last instant of its
	/// period: the start of the next period plus <see cref="endOfInterval"/>.
	/// </summary>
	public static class DateTimeOffsetExtensions
	{
		/// <summary>
		/// Added to the start of the next period to give the (inclusive) end of a period; subtracting it
		/// from such an end gives the next period's start again.
		/// </summary>
		public static readonly TimeSpan endOfInterval = TimeSpan.FromMicroseconds(-1);

		public static DateTimeOffset Min(this DateTimeOffset first, DateTimeOffset second) => first <= second ? first : second;

		public static DateTimeOffset Max(this DateTimeOffset first, DateTimeOffset second) => first >= second ? first : second;

		public static DateTimeOffset StartOfMinute(this DateTimeOffset value) =>
			new DateTimeOffset(value.Year, value.Month, value.Day, value.Hour, value.Minute, 0, value.Offset);

		public static DateTimeOffset StartOfHour(this DateTimeOffset value) =>
			new DateTimeOffset(value.Year, value.Month, value.Day, value.Hour, 0, 0, value.Offset);

		public static DateTimeOffset StartOfDay(this DateTimeOffset value) =>
			new DateTimeOffset(value.Year, value.Month, value.Day, 0, 0, 0, value.Offset);

		/// <summary>
		/// Weeks start on Monday.
		/// </summary>
		public static DateTimeOffset StartOfWeek(this DateTimeOffset value) =>
			value.StartOfDay().AddDays(-(((int)value.DayOfWeek + 6) % 7));

		public static DateTimeOffset StartOfMonth(this DateTimeOffset value) =>
			new DateTimeOffset(value.Year, value.Month, 1, 0, 0, 0, value.Offset);

		public static DateTimeOffset EndOfMinute(this DateTimeOffset value) => value.StartOfMinute().AddMinutes(1).Add(endOfInterval);

		public static DateTimeOffset EndOfHour(this DateTimeOffset value) => value.StartOfHour().AddHours(1).Add(endOfInterval);

		public static DateTimeOffset EndOfDay(this DateTimeOffset value) => value.StartOfDay().AddDays(1).Add(endOfInterval);

		public static DateTimeOffset EndOfWeek(this DateTimeOffset value) => value.StartOfWeek().AddDays(7).Add(endOfInterval);

		public static DateTimeOffset EndOfMonth(this DateTimeOffset value) => value.StartOfMonth().AddMonths(1).Add(endOfInterval);
	}
}
