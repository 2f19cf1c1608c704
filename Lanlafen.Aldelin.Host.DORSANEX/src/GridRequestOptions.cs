/*
 * Extends the shared grid request options with one extra filter each: a control program selector
 * type, or a set of parameter redefinition filter options. ParameterRedefinitionColumnMetadata
 * describes a column by control program and version, an optional subprogram and an optional work
 * center, each as an id and a name.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public class GridRequestOptionsWithSelectorType: global::DORSANEX.Core.Grid.GridRequestOptions
  {
    public ControlProgramSelectorType SelectorType { get; set; }
  }

  public class GridRequestOptionsWithParameterRedefinitionFilterOptions : global::DORSANEX.Core.Grid.GridRequestOptions
  {
    public ParameterRedefinitionFilterOptions FilterOptions { get; set; }
  }

  public class ParameterRedefinitionColumnMetadata
  {
    public long ControlProgramId { get; set; }
    public string ControlProgramName { get; set; }
    public long ControlProgramVersionId { get; set; }
    public string ControlProgramVersionName { get; set; }
    public long? SubprogramId { get; set; }
    public string SubprogramName { get; set; }
    public long? WorkCenterId { get; set; }
    public string WorkCenterName { get; set; }
  }
}
