/*
 * A parameter with its type, text value, thresholds and redefinitions. Both arrays default to
 * empty rather than null, and Name must be set on creation.
 */
using System.Diagnostics.CodeAnalysis;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class ParameterRedefinitionModel
  {
    public long Id { get; set; }

    public required string Name { get; set; }

    public string Description { get; set; }

    public ParameterType Type { get; set; }

    public string TextValue { get; set; }

    public ParameterThresholdBaseModel[] Thresholds { get; set; } = [];

    public ParameterRedefinitionValueModel[] Redefinitions { get; set; } = [];
  }
}
