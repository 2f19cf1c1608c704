/*
 * Lets type info be declared with delegates typed to one concrete domain object type.
 */
using System;
using DORSANEX.Core;
using Lanlafen.DORSANEX.Host.Contracts;
namespace Lanlafen.Aldelin.Host.DORSANEX
{
	public class DorsanexTypeInfo<T> : DorsanexTypeInfo where T : DORSANEXDomainObject
	{
		/// <summary>
		/// Each base delegate casts its argument to T, so passing an object of another type throws
		/// InvalidCastException.
		/// </summary>
		public DorsanexTypeInfo(Func<T, string> displayText, FontAwesomeIcon icon, Func<T, string> color) : base(
			x => displayText((T)x), icon, x => color((T)x))
		{

		}
	}
}
