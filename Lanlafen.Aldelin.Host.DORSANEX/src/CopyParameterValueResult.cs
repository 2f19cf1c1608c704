/*
 * Result of copying one parameter's value to another, optionally tied to a threshold, with source
 * and target values as untyped objects and a flag for text values.
 */
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class CopyParameterValueResult
    {
        public required IdNameModel SourceParameter { get; set; }
        public required IdNameModel TargetParameter { get; set; }
        public IdNameModel? Threshold { get; set; }
        public bool IsTextValue { get; set; }
        public object? SourceValue { get; set; }
        public object? TargetValue { get; set; }
    }
}
