/*
 * Grid request options, plus the parameter set context used to scope the requested rows.
 */
using DORSANEX.Core.Grid;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  
  public class ParameterRedefinitionGridRequestOptions : GridRequestOptions
  {
    public ParameterSetContext Context { get; set; } = new();
  }
}
