// Stand-in for Microsoft.PowerFx's CheckResult, ExpressionError, IExpressionEvaluator and RuntimeConfig.
using System.Globalization;
using Microsoft.PowerFx.Types;

namespace Microsoft.PowerFx;

public sealed class ExpressionError
{
  /// <summary>Key of the kind of error, e.g. ErrInvalidName; MessageArgs holds the values the message names.</summary>
  public string MessageKey { get; init; }
  public object[] MessageArgs { get; init; } = [];
  public string Message { get; init; }
  /// <summary>The position in the formula the error points at.</summary>
  public int Start { get; init; }
  public bool IsWarning { get; init; }

  public override string ToString() => $"{MessageKey} at {Start}: {Message}";
}

public sealed class CheckResult
{
  private readonly IReadOnlyList<ExpressionError> errors;

  internal CheckResult(IReadOnlyList<ExpressionError> errors) => this.errors = errors;

  /// <summary>Messages are written in English only, whatever the culture.</summary>
  public IEnumerable<ExpressionError> GetErrorsInLocale(CultureInfo culture) => errors;

  public void ThrowOnErrors()
  {
    var failures = errors.Where(error => !error.IsWarning).ToArray();
    if (failures.Length > 0)
      throw new InvalidOperationException(string.Join(Environment.NewLine, failures.Select(error => error.ToString())));
  }

  /// <summary>The stand-in has no interpreter: a formula that checks without errors still can't be run.</summary>
  public IExpressionEvaluator GetEvaluator()
  {
    ThrowOnErrors();
    throw new NotSupportedException("The Microsoft.PowerFx stand-in checks formulas but does not evaluate them.");
  }
}

public interface IExpressionEvaluator
{
  FormulaValue Eval(RuntimeConfig runtimeConfig);
}

public sealed class RuntimeConfig
{
  public ReadOnlySymbolValues Values { get; }
  public CultureInfo Culture { get; }

  public RuntimeConfig(ReadOnlySymbolValues values, CultureInfo culture)
  {
    Values = values;
    Culture = culture;
  }
}
