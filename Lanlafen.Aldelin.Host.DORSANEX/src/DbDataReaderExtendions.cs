/*
 * Reads a typed column value, or returns the type's default when the column holds DBNull.
 */
using System.Data.Common;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public static class DbDataReaderExtendions
  {
    public static T GetFieldValueOrDefault<T>(this DbDataReader reader, int ordinal)
    {
      return !reader.IsDBNull(ordinal) ? reader.GetFieldValue<T>(ordinal) : default(T);
    }
  }
}
