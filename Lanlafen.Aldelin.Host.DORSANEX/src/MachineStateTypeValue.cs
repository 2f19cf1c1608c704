/*
 * Turns equipment state records crossing the window into intervals valued 1 where the state
 * matches the constructor's type and 0 elsewhere; subclasses only choose the type and name.
 */
using System;
using System.Linq;
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
	/// <summary>
	/// Базовые значения по состояниям оборудования
	/// </summary>
	abstract class MachineStateTypeValue : KpiBasicValueSource
	{
		private readonly MachineStateType type;

		public sealed override Interval<double>[] GetValue(long equipment, DateTimeOffset start, DateTimeOffset end)
		{
			var records = EquipmentStatesOnEquipmentCrossed(equipment, start, end);
			// State types are compared by numeric value, so both enums must share numbering.
			var value = records.Select(r =>
					new Interval<double>(
						r.StartDate,
						r.EndDate,
						(int)r.Type == (int)type ? 1 : 0)
					).FillNa(0, start).Cut(start, end).ToArray();
			return value.Length == 0 ? GetEmptyResult(start, end) : value;
		}

		public MachineStateTypeValue(MachineStateType type, string name)
			: base(name)
		{
			this.type = type;
		}
	}
}
