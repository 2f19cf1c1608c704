/*
 * Describes a table of T items: its name, first row, data row settings, header and total-row
 * switches, and its columns.
 */
using System.Collections.Generic;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public class ExcelTableDefenitionModel<T> where T : class
  {
    public ExcelTableDefenitionModel(string tableName)
    {
      TableName = tableName;
    }

    public string TableName { get; set; }

    public int StartRow { get; set; } = 1;

    public ExcelRowDefenitionModel DataRowParameters { get; set; }

    public bool KeepOriginalHeaderRow { get; set; }

    public bool UseTotalRow { get; set; }

    /// <summary>
    /// Columns do not override Equals, so the set drops only repeated references to the same column
    /// object.
    /// </summary>
    public HashSet<ExcelColumnDefenitionModel<T>> Columns { get; } = new HashSet<ExcelColumnDefenitionModel<T>>();

    public void AddColumns(ExcelColumnDefenitionModel<T>[] columns)
    {
      foreach (var col in columns)
        Columns.Add(col);
    }
  }
}
