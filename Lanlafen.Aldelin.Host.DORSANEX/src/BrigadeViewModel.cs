/*
 * Full brigade read model: the base view model plus an extra-fields dictionary that starts empty.
 */
using System.Collections.Generic;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public class BrigadeViewModel : BrigadeBaseViewModel, IExtraFieldsModel
  {
    public Dictionary<string, object> ExtraFields { get; set; } = new();
  }
}
