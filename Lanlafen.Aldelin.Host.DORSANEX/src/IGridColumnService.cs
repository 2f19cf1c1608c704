/*
 * Builds grid column options from a type and data field, or with a caption from entity type and
 * optional attributes.
 */
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public interface IGridColumnService
{
    GridColumnOptions CreateColumn(Type type, string dataField);

    GridColumnOptions CreateColumnWithCaption(Type fieldType, Type entityType, string fieldName, ColumnGridAttribute[] attributes = null);
}
