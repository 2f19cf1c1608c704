/*
 * Exposes a fourth generated declaration set through read-only Classes and Properties collections,
 * filled once in the static constructor.
 */
namespace DORSANEX.ISO13399
{
    using System.Collections.Generic;

    public static class ToolItems
	{
		#region Public Properties

		public static IReadOnlyCollection<BSU.BSU_Class> Classes { get; private set; }

		public static IReadOnlyCollection<BSU.BSU_Property> Properties { get; private set; }

		#endregion Public Properties

		#region Static Constructors 

		static ToolItems()
		{
			Generated.ToolItemsDeclaration.GetDeclarations(out var classes, out var properties);

			// AsReadOnly wraps the array rather than copying it, so the collection shows that
			// array's contents.
			Classes = System.Array.AsReadOnly(classes);

			Properties = System.Array.AsReadOnly(properties);
		}

		#endregion Static Constructors 
	}
}
