/*
 * Describes how one domain object type is shown: delegates compute the display text and color from
 * an object, and an icon is attached. All three values are set only in the constructor.
 */
using System;
using DORSANEX.Core;
using Lanlafen.DORSANEX.Host.Contracts;
namespace Lanlafen.Aldelin.Host.DORSANEX
{
	public abstract class DorsanexTypeInfo
	{
		#region Properties

		public Func<IDPADomainObject, string> DisplayText { get; private set; }
		public Func<IDPADomainObject, string> Color { get; private set; }
		public FontAwesomeIcon Icon { get; private set; }

		#endregion

		public DorsanexTypeInfo(Func<IDPADomainObject, string> displayText, FontAwesomeIcon icon, Func<IDPADomainObject, string> color)
		{
			DisplayText = displayText;
			Icon = icon;
			Color = color;
		}
	}
}
