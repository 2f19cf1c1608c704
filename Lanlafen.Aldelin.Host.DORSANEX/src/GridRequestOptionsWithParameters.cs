/*
 * Reflection copies every readable, writable, non-indexed property of an existing
 * GridRequestOptions onto the new instance, which then carries an extra untyped Parameters value.
 * A null source leaves the inherited properties at their defaults.
 */
using DORSANEX.Core.Grid;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public class GridRequestOptionsWithParameters : GridRequestOptions
  {
    public object Parameters { get; set; }

    public GridRequestOptionsWithParameters(GridRequestOptions gridRequestOptions, object parameters)
    {
      if (gridRequestOptions != null)
      {
        foreach (var property in typeof(GridRequestOptions).GetProperties())
        {
          if (property.CanRead && property.CanWrite && property.GetIndexParameters().Length == 0)
            property.SetValue(this, property.GetValue(gridRequestOptions, null), null);
        }
      }
      Parameters = parameters;
    }
  }
}
