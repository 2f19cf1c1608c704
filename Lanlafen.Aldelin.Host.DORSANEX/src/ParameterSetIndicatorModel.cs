/*
 * Ties a work center and a parameter to an optional indicator. Id, WorkCenter and Parameter are
 * required, and Thresholds starts empty rather than null.
 */
using System.Diagnostics.CodeAnalysis;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class ParameterSetIndicatorModel
  {
    public required long Id { get; set; }

    public required IdNameModel WorkCenter { get; set; }

    public required IdNameModel Parameter { get; set; }

    public IdNameModel Indicator { get; set; }

    public ParameterThresholdBaseModel[] Thresholds { get; set; } = [];
  }
}
