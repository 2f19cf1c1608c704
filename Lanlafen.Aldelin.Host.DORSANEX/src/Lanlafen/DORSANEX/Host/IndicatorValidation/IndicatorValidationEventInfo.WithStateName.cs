/*
 * Marks indicator validation records as lightweight events, uses the class name as the state name,
 * and resolves the Severity field by name.
 */
using System;
using Lanlafen.DORSANEX.EventManager;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.DORSANEX.Host.IndicatorValidation
{
	/// <summary>
	/// Lightweight event info type for IndicatorValidationRecord
	/// </summary>
	[Title("Title_IndicatorValidationRecord")]
	public partial class IndicatorValidationEventInfo : Lanlafen.Aldelin.Host.DORSANEX.IIndicatorEventInfo, ILighweightEventInfo
	{

		#region Overrides of StateEvenInfo

		/// <inheritdoc />
		public string StateName => nameof(IndicatorValidationEventInfo);
		
		/// <inheritdoc />
		public object GetFieldValue(string fieldName)
		{
			// Severity is the only field resolvable here; any other name throws
			// ArgumentOutOfRangeException.
			switch (fieldName)
			{
				case nameof(Severity):
					return Severity;
				default:
					throw new ArgumentOutOfRangeException(nameof(fieldName), fieldName, "Unknown field");
			}
		}

		#endregion
	}
}
