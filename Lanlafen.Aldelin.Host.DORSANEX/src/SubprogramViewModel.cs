/*
 * Subprogram view model plus extra field values keyed by name, empty when new.
 */
using System.Collections.Generic;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class SubprogramViewModel : SubprogramBaseViewModel, IExtraFieldsModel
{
    public Dictionary<string, object> ExtraFields { get; set; } = new ();
}
