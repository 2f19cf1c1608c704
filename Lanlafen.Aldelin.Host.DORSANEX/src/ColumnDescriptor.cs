/*
 * Immutable description of a grid column, covering the data field, caption, data type, width and
 * whether filtering is allowed. All values are set once through the constructor and exposed
 * through IColumnDescriptor.
 */
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
	public class ColumnDescriptor : IColumnDescriptor
	{
		public string DataField { get; private set; }

		public string Caption { get; private set; }

		public ColumnDataType DataType { get; private set; }

		public ColumnWidth Width { get; private set; }

		public bool AllowFiltering { get; private set; }

		/// <summary>
		/// No argument is checked, so a null field name or caption is stored as given.
		/// </summary>
		public ColumnDescriptor(
			string dataField,
			string caption,
			ColumnDataType dataType,
			ColumnWidth width,
			bool allowFiltering)
		{
			DataField = dataField;

			Caption = caption;

			DataType = dataType;

			Width = width;

			AllowFiltering = allowFiltering;
		}
	}
}
