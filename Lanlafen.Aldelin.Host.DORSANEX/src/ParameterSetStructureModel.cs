/*
 * Describes one structure item by its id, name, location and type.
 */
using System.Diagnostics.CodeAnalysis;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class ParameterSetStructureModel
  {
    public long Id { get; set; }

    public string Name { get; set; }

    public string Location { get; set; }

    public string Type { get; set; }
  }
}
