/*
 * A linkable item with id, name, selector type, control program version and an optional
 * subprogram.
 */
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public class ParameterSetLinkableItemModel
  {
    public long Id { get; set; }

    public string Name { get; set; }

    public ControlProgramSelectorType Type { get; set; }

    public long ControlProgramVersionId { get; set; }

    public long? SubprogramId { get; set; }
  }
}
