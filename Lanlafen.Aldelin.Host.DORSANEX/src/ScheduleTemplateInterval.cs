using System;
using Lanlafen.Orm;
using Lanlafen.Orm.Upgrade;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
	/// <summary>
	/// Интервал для шаблона расписания
	/// </summary>
	[Obsolete]
	[HierarchyRoot, Recycled]
	public class ScheduleTemplateInterval : DORSANEXDomainObject, IDisplaysText
	{

		/// <summary>Шаблон расписания</summary>
		[Field]
		public ScheduleTemplate Template { get; private set; }

		/// <summary>Начало интервала</summary>
		[Field]
		public TimeSpan Start { get; set; }

		/// <summary>Конец интервала</summary>
		[Field]
		public TimeSpan End { get; set; }

		/// <summary>
		/// Смена
		/// </summary>
		[Field]
		public ShiftName Shift { get; set; }

		/// <inheritdoc />
		public string GetDisplayText() => $"{Start} - {End} ({Shift.Name})";

		#region Конструкторы

		/// <inheritdoc />
		public ScheduleTemplateInterval()
		{
		}

		#endregion
	}
}
