/*
 * Builds three border presets once, when the class is first used. Each sets all four sides (left,
 * top, right, bottom) to one type: the default type from With, Medium, or Thick. The properties
 * hand out these stored presets, and None passes through CellBorder.None.
 */
using DocumentFormat.OpenXml.Spreadsheet;

namespace Lanlafen.Aldelin.Host.DORSANEX.Excel
{
	public static class CellBorders
	{
		static CellBorder allThin = CellBorder.None
			.With(CellBorder.Left)
			.With(CellBorder.Top)
			.With(CellBorder.Right)
			.With(CellBorder.Bottom);

		static CellBorder allMedium = CellBorder.None
			.With(CellBorder.Left, CellBorderType.Medium)
			.With(CellBorder.Top, CellBorderType.Medium)
			.With(CellBorder.Right, CellBorderType.Medium)
			.With(CellBorder.Bottom, CellBorderType.Medium);

		static CellBorder allBold = CellBorder.None
			.With(CellBorder.Left, CellBorderType.Thick)
			.With(CellBorder.Top, CellBorderType.Thick)
			.With(CellBorder.Right, CellBorderType.Thick)
			.With(CellBorder.Bottom, CellBorderType.Thick);
		
		public static CellBorder None => CellBorder.None;
		public static CellBorder All => allThin;
		public static CellBorder AllMedium => allMedium;
		public static CellBorder AllBold => allBold;
	}
}
