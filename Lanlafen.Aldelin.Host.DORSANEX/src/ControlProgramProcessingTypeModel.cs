/*
 * Named processing-type model whose public constructor throws ArgumentException for a null, empty
 * or whitespace name.
 */
using System;
using DORSANEX.Core.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public class ControlProgramProcessingTypeModel : IIdContainer
  {
    internal Guid InnerGuid { get; private set;  }
    public long Id { get; set; }
    public string Name { get; set; }

    public ControlProgramProcessingTypeModel(string name) : this()
    {
      if (string.IsNullOrWhiteSpace(name))
      {
        throw new ArgumentException(nameof(name));
      }

      Name = name;
    }

    /// <summary>
    /// Chained by the public constructor and otherwise reachable only from within the class.
    /// </summary>
    private ControlProgramProcessingTypeModel()
    {
    }
  }
}
