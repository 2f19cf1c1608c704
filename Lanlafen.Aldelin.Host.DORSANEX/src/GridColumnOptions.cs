/*
 * Describes one grid column: bound field, caption, data type and format, which interactions are
 * allowed, lookup data, extra attributes and field type information.
 */
using System.Collections.Generic;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public class GridColumnOptions
  {
    public string DataField { get; set; }
    public string Caption { get; set; }

    public string DataType { get; set; }

    public string Format { get; set; }
    public bool AllowSorting { get; set; }
    public bool AllowFiltering { get; set; }
    public bool AllowSearch { get; set; }

    public string[] FilterOperations { get; set; }
    public LookupOptions Lookup { get; set; }

    public List<string> Attributes { get; set; }

    public FieldType FieldType { get; set; }
    public FieldTypeModel FieldTypeModel { get; set; }

    /// <summary>
    /// Only code in this assembly can create one. Sorting, filtering and search start on and
    /// Attributes starts empty, while other settings keep their defaults.
    /// </summary>
    internal GridColumnOptions(string dataField, string dataType)
    {
      DataField = dataField;
      DataType = dataType;
      AllowSorting = true;
      AllowFiltering = true;
      AllowSearch = true;
      Attributes = new List<string>();
    }
  }
}
