using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Шаблон описания колонки.
    /// </summary>
    public interface IColumnDescriptor
    {
        /// <inheritdoc cref="ColumnDescriptor.DataField"/>
        string DataField { get; }

        /// <inheritdoc cref="ColumnDescriptor.Caption"/>
        string Caption { get; }

        /// <inheritdoc cref="ColumnDescriptor.DataType"/>
        ColumnDataType DataType { get; }

        /// <inheritdoc cref="ColumnDescriptor.Width"/>
        ColumnWidth Width { get; }

        /// <inheritdoc cref="ColumnDescriptor.AllowFiltering"/>
        bool AllowFiltering { get; }
    }
}
