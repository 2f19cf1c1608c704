/*
 * Extends the control program version view model with extra field values keyed by field name,
 * empty on a new instance.
 */
using System.Collections.Generic;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class ControlProgramVersionViewModel : ControlProgramVersionBaseViewModel, IExtraFieldsModel
{
    public Dictionary<string, object> ExtraFields { get; set; } = new Dictionary<string, object>();
}
