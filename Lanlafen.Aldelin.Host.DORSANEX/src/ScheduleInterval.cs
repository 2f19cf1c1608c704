/*
 * Stores a persisted interval of a schedule, made of a start and end offset, a shift and an
 * optional source template. The full constructor checks its arguments, while the copy constructor
 * takes over another interval's values without any checks.
 */
using System;
using Lanlafen.Orm;
using Lanlafen.Orm.Upgrade;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
	/// <summary>
	/// Интервал для таймлайна
	/// </summary>
	[Obsolete]
	[HierarchyRoot, Recycled]
	public class ScheduleInterval : DORSANEXDomainObject
	{

		/// <summary>Расписание</summary>
		[Field]
		public Schedule Schedule { get; private set; }

		/// <summary>Начало интервала</summary>
		[Field(Indexed = true)]
		[Title("Title_StartTime")]
		public DateTimeOffset Start { get; set; }

		/// <summary>Конец интервала</summary>
		[Field(Indexed = true)]
		[Title("Title_EndTime")]
		public DateTimeOffset End { get; set; }

		/// <summary>Смена</summary>
		[Field]
		public ShiftName Shift { get; set; }

		/// <summary>Оригинальный шаблонный интервал</summary>
		[Field, Association(OnTargetRemove = OnRemoveAction.Cascade)]
		public ScheduleTemplate OriginalTemplate { get; set; }

		#region Конструкторы

		/// <inheritdoc />
		public ScheduleInterval(Schedule schedule, DateTimeOffset start, DateTimeOffset end, ShiftName shift, ScheduleTemplate template = null)
		{
			// The null check runs before anything else is assigned.
			this.Schedule = schedule ?? throw new ArgumentNullException(nameof(schedule));

			// Equal bounds are rejected as well. For example, 08:00 to 08:00 throws, because the
			// check uses >=.
			if (start >= end)
				throw new InvalidOperationException($"Стартовая дата интервала расписания должна быть меньше конечной даты: Start = {start}, End = {end}");

			Start = start;
			End = end;
			// A null shift throws here, after Start and End have already been set.
			Shift = shift ?? throw new ArgumentNullException(nameof(shift));
			// Left null when no template is given, so an interval can exist without a source
			// template.
			OriginalTemplate = template;
		}

		/// <summary>Конструктор с клонированием экземпляра интервала расписания</summary>
		/// <param name="schedule">Расписание-владелец</param>
		/// <param name="originalInterval">Исходный интервал расписания</param>
		public ScheduleInterval(Schedule schedule, ScheduleInterval originalInterval)
		{
			// Neither schedule nor the copied bounds are checked here. A null originalInterval
			// throws NullReferenceException on the next line.
			this.Schedule = schedule;
			Start = originalInterval.Start;
			End = originalInterval.End;
			// The copy shares the same Shift and OriginalTemplate objects as the original instead
			// of creating new ones.
			Shift = originalInterval.Shift;
			OriginalTemplate = originalInterval.OriginalTemplate;
		}

		/// <inheritdoc />
		public ScheduleInterval()
		{
		}

		#endregion
	}
}
