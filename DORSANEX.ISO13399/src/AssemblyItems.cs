/*
 * Holds a second generated declaration set: its classes and properties are loaded together on
 * first use and exposed only as read-only wrappers.
 */
namespace DORSANEX.ISO13399
{
	using System;
	using System.Collections.Generic;

    public static class AssemblyItems
	{
		#region Public Properties

		/// <summary>
		/// The private setter is assigned only in the static constructor, and the wrapper blocks
		/// Add and Remove through this property.
		/// </summary>
		public static IReadOnlyCollection<BSU.BSU_Class> Classes { get; private set; }

		public static IReadOnlyCollection<BSU.BSU_Property> Properties { get; private set; }

		#endregion Public Properties

		#region Static Constructors 

		static AssemblyItems()
		{
			Generated.AssemblyItemsDeclaration.GetDeclarations(out var classes, out var properties);

			Classes = System.Array.AsReadOnly(classes);
			
			Properties = Array.AsReadOnly(properties);
		}

		#endregion Static Constructors 
	}
}
