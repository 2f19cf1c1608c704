/*
 * Marks indicator validation as a trigger-capable event type whose state name is always its own
 * class name.
 */
using Lanlafen.DORSANEX.EventManager;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace Lanlafen.DORSANEX.Host.IndicatorValidation
{
	[MakeTriggerWork, Title("Title_IndicatorValidationRecord")]
	public class IndicatorValidationEventInfo: IIndicatorEventInfo, ILighweightEventInfo
	{
		public string StateName => nameof(IndicatorValidationEventInfo);
	}
}
