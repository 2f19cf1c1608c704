using System;
using DORSANEX.Core.Localization;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
	/// <summary>
	///  Стадии жизненного цикла карт программ, групп, подпрограмм и т.д.
	/// </summary>
	public static class LifeCycleStateTransition
	{
		/// <summary>
		/// Получить список переходов, которые доступны с переданной стадии жизненного цикла.
		/// </summary>
		public static LifeCycleState[] GetLifeCycleStateTransition(LifeCycleState versionState)
		{
			// Lists the states offered as next steps from a given state; an unknown state throws.
			switch (versionState)
			{
				case LifeCycleState.New:
					return new[] {LifeCycleState.Changing, LifeCycleState.PendingValid, LifeCycleState.Invalid, LifeCycleState.Valid, LifeCycleState.Obsolete};
				case LifeCycleState.Changing:
					return new[] { LifeCycleState.PendingValid, LifeCycleState.Invalid, LifeCycleState.Valid };
				case LifeCycleState.PendingValid:
					return new[] { LifeCycleState.Valid, LifeCycleState.Invalid, LifeCycleState.Changing};

				case LifeCycleState.Valid:
					return new[] { LifeCycleState.Changing, LifeCycleState.Obsolete };
				case LifeCycleState.Invalid:
					return new[] { LifeCycleState.Changing, LifeCycleState.Obsolete };
				case LifeCycleState.Obsolete:
					return new[] { LifeCycleState.Changing, LifeCycleState.PendingValid };

				default:
					throw new NotImplementedException();
			}
		}

		/// <summary>
		/// Reaches the requested state through permitted intermediate steps, so each
		/// SetLifeCycleState call is one allowed transition; e.g. Valid to Valid goes Changing,
		/// PendingValid, Valid.
		/// </summary>
		public static void MigrateToLifeCycleState(this IHasLifeCycle lifeCycleOwner,
			LifeCycleState requestedLifeCycleState)
		{
			if (requestedLifeCycleState == LifeCycleState.Valid)
			{
				//проверяем на переход из конечного состояния (несоответствии/действующее/устарело) к ожидает включения или действующая
				if (lifeCycleOwner.LifeCycleState == LifeCycleState.Invalid ||
				    lifeCycleOwner.LifeCycleState == LifeCycleState.Obsolete ||
				    lifeCycleOwner.LifeCycleState == LifeCycleState.Valid)
					lifeCycleOwner.SetLifeCycleState(LifeCycleState.Changing);
				// New, Changing and PendingValid also pass through PendingValid; from PendingValid
				// this sets the same state again.
				lifeCycleOwner.SetLifeCycleState(LifeCycleState.PendingValid);
				lifeCycleOwner.SetLifeCycleState(LifeCycleState.Valid);
			}
			else if (requestedLifeCycleState == LifeCycleState.Changing)
			{
				lifeCycleOwner.SetLifeCycleState(LifeCycleState.Changing);
			}
			else if (requestedLifeCycleState == LifeCycleState.Invalid)
			{
				//проверяем на переход из конечного состояния (действующая/устарело) к в изменении или несоответствии
				if (lifeCycleOwner.LifeCycleState == LifeCycleState.Valid ||
				    lifeCycleOwner.LifeCycleState == LifeCycleState.Obsolete)
					lifeCycleOwner.SetLifeCycleState(LifeCycleState.Changing);
				lifeCycleOwner.SetLifeCycleState(LifeCycleState.Invalid);
			}
			else if (requestedLifeCycleState == LifeCycleState.Obsolete)
			{
				//проверяем на переход из промежуточного состояния (в изменении/ожидает включения) к несоответствии и устарело
				if (lifeCycleOwner.LifeCycleState == LifeCycleState.Changing)
					lifeCycleOwner.SetLifeCycleState(LifeCycleState.Invalid);
				// Checked after the Changing step, so Changing also ends here through Invalid
				// before Obsolete.
				if (lifeCycleOwner.LifeCycleState == LifeCycleState.PendingValid)
					lifeCycleOwner.SetLifeCycleState(LifeCycleState.Invalid);
				lifeCycleOwner.SetLifeCycleState(LifeCycleState.Obsolete);
			}
			else if (requestedLifeCycleState == LifeCycleState.PendingValid)
			{
				//проверяем на переход из конечного состояния (несоответствии/устарело) к в изменении или ожидает включения
				if (lifeCycleOwner.LifeCycleState == LifeCycleState.Invalid ||
				    lifeCycleOwner.LifeCycleState == LifeCycleState.Obsolete)
					lifeCycleOwner.SetLifeCycleState(LifeCycleState.Changing);
				//проверяем на переход из конечного состояния (действующая) к в изменении или ожидает включения
				if (lifeCycleOwner.LifeCycleState == LifeCycleState.Valid)
					lifeCycleOwner.SetLifeCycleState(LifeCycleState.Changing);
				lifeCycleOwner.SetLifeCycleState(LifeCycleState.PendingValid);
			}
		}
	}
}
