/*
 * Subprogram version view model plus extra field values keyed by name, empty when new.
 */
using System.Collections.Generic;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class SubprogramVersionViewModel : SubprogramVersionBaseViewModel, IExtraFieldsModel
{
    public Dictionary<string, object> ExtraFields { get; set; } = new();
}
