using DORSANEX.Core.Grid;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public class GridRequestOptionsWithParameters : GridRequestOptions
  {
    /// <summary>
    /// Extra request data; it is a JObject when it comes from JSON and is converted by the
    /// generator.
    /// </summary>
    public object Parameters { get; set; }

    public GridRequestOptionsWithParameters(GridRequestOptions gridRequestOptions, object parameters)
    {
      Parameters = parameters;
    }
  }
}
