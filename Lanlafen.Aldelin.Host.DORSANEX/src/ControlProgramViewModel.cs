/*
 * Full control-program read model: the base view model plus an extra-fields dictionary that starts
 * empty.
 */
using System.Collections.Generic;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public class ControlProgramViewModel : ControlProgramBaseViewModel, IExtraFieldsModel
  {
    public Dictionary<string, object> ExtraFields { get; set; } = new();
  }
}
