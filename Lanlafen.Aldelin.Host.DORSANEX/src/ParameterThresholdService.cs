/*
 * Holds the result of copying a threshold from a source parameter to a target parameter, with an
 * optional value on each side, plus shared decimal precision and scale constants.
 */
using Lanlafen.DORSANEX.Host.Contracts;
using System.ComponentModel.DataAnnotations;
using DORSANEX.Core.ImportExport;
using Microsoft.Extensions.Options;
using Lanlafen.DORSANEX.DorsanexClient;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class CopyParameterThresholdResult
{
    public required IdNameModel SourceParameter { get; set; }

    public required IdNameModel TargetParameter { get; set; }

    public required IdNameModel Threshold { get; set; }

    public decimal? SourceValue { get; set; }
    
    public decimal? TargetValue { get; set; }
}

public static class ParameterThresholdConstants
{
    /// <summary>
    /// Precision 38 with scale 17 leaves 21 digits before the decimal point.
    /// </summary>
    public const int DecimalPrecision = 38;
    public const int DecimalScale = 17;
}
