/*
 * Evaluates a parameter model's calculated expression to a decimal, and returns null when the
 * model has no expression. The callback given to the compiled expression looks up each requested
 * name by ordinal match in the supplied values and converts that value to double. An unknown name,
 * a null value or an unconvertible value throws instead of yielding a result.
 */
using System.Globalization;
using DORSANEX.Core.Localization;

namespace Lanlafen.Aldelin.Host.DORSANEX;

internal static class CalculatedExpressionEvaluator
{
    internal static decimal? Evaluate(
        ParameterModel parameterModel,
        ParameterValue[] parameterValues,
        ILocalizationService<LocalizationResources> localizer)
    {
        if (string.IsNullOrEmpty(parameterModel.CalculatedExpression))
        {
            return null;
        }

        var compiledExpression = new CompiledExpression(parameterModel.CalculatedExpression, localizer);
        var result = compiledExpression.Evaluate(parameterName =>
        {
            var parameterValue =
                parameterValues.FirstOrDefault(x => parameterName.Equals(x.Name, StringComparison.Ordinal)) ??
                throw new Exception(
                    localizer.Translate(
                        "calculatedExpressionParameter0IsUnknownOrNotConfigured",
                        parameterName));

            var valueObj = parameterValue.Value ??
                           throw new Exception(
                               localizer.Translate("missingValueOfParameter0", parameterModel.Name));

            return ConvertToDouble(valueObj) ??
                   throw new Exception("valueIncorrect");
        });

        // Any conversion failure returns null, as for a double of 1e30, which exceeds decimal's
        // range; callers then cannot tell it from a missing expression.
        return ConvertToDecimal(result);
    }

    /// <summary>
    /// Uses invariant culture, so a string such as "1.5" reads as 1.5 on any machine; every
    /// conversion exception is swallowed and becomes null.
    /// </summary>
    private static double? ConvertToDouble(object value)
    {
        if (value == null)
        {
            return null;
        }

        try
        {
            return Convert.ToDouble(value, CultureInfo.InvariantCulture);
        }
        catch
        {
            return null;
        }
    }

    private static decimal? ConvertToDecimal(object value)
    {
        if (value == null)
        {
            return null;
        }

        try
        {
            return Convert.ToDecimal(value, CultureInfo.InvariantCulture);
        }
        catch
        {
            return null;
        }
    }
}
