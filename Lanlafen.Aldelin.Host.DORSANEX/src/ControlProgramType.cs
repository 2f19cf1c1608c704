/*
 * Declares an obsolete enum that classifies control programs as none, milling or turning.
 */
using System.ComponentModel.DataAnnotations;
using DORSANEX.Core.ImportExport;
using Microsoft.Extensions.Options;
using Lanlafen.DORSANEX.DorsanexClient;
using Lanlafen.Orm.Model;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX;

[Obsolete("Use ControlProgramProcessingType type")]
public enum ControlProgramType
{
    /// <summary>
    /// None is value 0, the default for an unset field.
    /// </summary>
    None,
    Milling,
    Turning,
}
