using DORSANEX.Core.Localization;
using Lanlafen.DORSANEX.Host.IndicatorValidation;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Сервис для проверки значений параметров в соответствии с конфигурацией
/// </summary>
public class ParameterValidationService
{
	/// <summary>
	/// Провести проверку параметра <paramref name="parameterModel"/> с текущим значением <paramref name="value"/>
	/// </summary>
	/// <param name="parameterModel">Модель параметра</param>
	/// <param name="value">Текущее значение параметра</param>
	/// <param name="calculatedValueEvaluator">Делегат, получающий вычисленное значение параметра</param>
	/// <returns>Результат выполнения проверки</returns>
	internal ParameterValidationResult Validate(ParameterModel parameterModel,
		object value,
		Func<ParameterModel, decimal?> calculatedValueEvaluator = null)
	{
		// Only Numeric and Text types are handled; any other type throws rather than producing a
		// result, so adding a parameter type requires a branch here.
		return parameterModel.Type switch
		{
			ParameterType.Numeric => Validate(parameterModel, GetDecimal(value), calculatedValueEvaluator),
			ParameterType.Text => Validate(parameterModel, GetString(value)),
			_ => throw new NotSupportedException($"Parameter type \"{parameterModel.Type}\" is not supported.")
		};
	}

	/// <summary>
	/// Провести проверку параметра <paramref name="parameterModel"/> с текущим значением <paramref name="value"/>, имеющего числовой тип
	/// </summary>
	/// <param name="parameterModel">Модель параметра</param>
	/// <param name="value">Текущее значение параметра</param>
	/// <param name="calculatedValueEvaluator">Делегат, получающий вычисленное значение параметра</param>
	/// <returns>Результат выполнения проверки</returns>
	private ParameterValidationResult Validate(ParameterModel parameterModel,
		decimal? value,
		Func<ParameterModel, decimal?> calculatedValueEvaluator = null)
	{
		decimal? calculatedValue = null;

		try
		{
			// With a calculated expression the raw value is ignored and the evaluator decides; if
			// no evaluator is passed the result is null. Without an expression the raw value is
			// checked directly.
			calculatedValue = !String.IsNullOrWhiteSpace(parameterModel.CalculatedExpression)
				? calculatedValueEvaluator?.Invoke(parameterModel)
				: value;
		}
		catch (Exception exc)
		{
			// An evaluator failure becomes an Unknown result of type Error carrying the exception
			// message, instead of propagating, so one bad expression does not abort the whole set.
			return GetValidationResult(parameterModel, value, calculatedValue,
				ValidationResult.Unknown, ValidationResultType.Error, exc.Message);
		}

		ThresholdItem[] thresholds = parameterModel.Thresholds;

		// A missing value passes only when no threshold has a value configured; any configured
		// threshold makes a null value invalid.
		if (calculatedValue is null)
		{
			return thresholds.Any(threshold => threshold.Value is not null)
				? GetInvalidResult(parameterModel, value, calculatedValue)
				: GetValidResult(parameterModel, value, calculatedValue);
		}

		// A non-null return is the threshold that was violated and is used for the message and
		// descriptor id.
		ThresholdItem invalidThreshold = ThresholdService.Validate(calculatedValue.Value, thresholds);
		return invalidThreshold != null
			? GetInvalidResult(parameterModel, value, calculatedValue, invalidThreshold)
			: GetValidResult(parameterModel, value, calculatedValue);
	}

	/// <summary>
	/// Провести проверку параметра <paramref name="parameterModel"/> с текущим значением <paramref name="value"/>, имеющего текстовый тип
	/// </summary>
	/// <param name="parameterModel">Модель параметра</param>
	/// <param name="value">Текущее значение параметра</param>
	/// <returns>Результат выполнения проверки</returns>
	private ParameterValidationResult Validate(ParameterModel parameterModel, string value)
	{
		// Ordinal, case-sensitive comparison; null equals null, so a missing value passes when no
		// expected text is configured.
		return parameterModel.TextValue != value
			? GetInvalidResult(parameterModel, value)
			: GetValidResult(parameterModel, value);
	}

	/// <summary>
	/// Получить результат проверки значения параметра <paramref name="parameterModel"/>  как неверный
	/// </summary>
	/// <param name="parameterModel">Модель параметра</param>
	/// <param name="value">Текущее значение параметра</param>
	/// <param name="calculatedValue">Рассчитанное значение параметра</param>
	/// <param name="threshold">Граница, вследствие выхода за которую проверка в данном случае проходит как неуспешная</param>
	/// <returns>Результат проверки значения параметра</returns>
	private ParameterValidationResult GetInvalidResult(ParameterModel parameterModel,
		object value,
		decimal? calculatedValue = null,
		ThresholdItem threshold = null)
	{
		// TolerantValue true selects the strict wording ("less than"), false the inclusive one
		// ("less than or equal"). A threshold without a value, or of another type, falls back to
		// the generic "valueIncorrect" text.
		var description = parameterModel.Type == ParameterType.Text
			? localizer.Translate("valueIsDifferentFromExpected0", parameterModel.TextValue ?? "")
			: threshold?.Value is null
				? localizer.Translate("valueIncorrect")
				: threshold is { Type: ThresholdType.Lower, TolerantValue: true }
					? localizer.Translate("valueIsLessThanThresholdValue0", GetThresholdValue(threshold))
					: threshold is { Type: ThresholdType.Lower, TolerantValue: false }
						? localizer.Translate("valueIsLessThanOrEqualToThresholdValue0", GetThresholdValue(threshold))
						: threshold is { Type: ThresholdType.Upper, TolerantValue: true }
							? localizer.Translate("valueIsGreaterThanThresholdValue0", GetThresholdValue(threshold))
							: threshold is { Type: ThresholdType.Upper, TolerantValue: false }
								? localizer.Translate("valueIsGreaterThanOrEqualToThresholdValue0", GetThresholdValue(threshold))
								: localizer.Translate("valueIncorrect");

		return GetValidationResult(parameterModel, value, calculatedValue,
			ValidationResult.Invalid, ValidationResultType.Normal, description, threshold?.ThresholdDescriptorId);
	}

	/// <summary>
	/// Сформировать вариант в формате (%nameThreshold% = %valueThreshold%)
	/// </summary>
	/// <param name="threshold">Граница (порог)</param>
	/// <returns>Результат форматирования значения порога</returns>
	private string GetThresholdValue(ThresholdItem threshold)
	{
		// For example, a threshold of 12.50 named "Max" renders as "Max = 12.5"; an unknown
		// descriptor name shows as "-".
		var thresholdValue = ValidationHelper.Format(threshold.Value);
		var thresholdName = thresholdDescriptorCache.Get(threshold.ThresholdDescriptorId)?.Name ?? "-";

		return $"{thresholdName} = {thresholdValue}";
	}

	/// <summary>
	/// Получить результат проверки значения параметра <paramref name="parameterModel"/>  как успешный
	/// </summary>
	/// <param name="parameterModel">Модель параметра</param>
	/// <param name="value">Текущее значение параметра</param>
	/// <returns>Положительный результат проверки значения параметра</returns>
	private ParameterValidationResult GetValidResult(ParameterModel parameterModel, object value, decimal? calculatedValue = null)
	{
		var description = localizer.Translate("validationIsOk");

		return GetValidationResult(parameterModel, value, calculatedValue, ValidationResult.Valid, ValidationResultType.Normal, description);
	}

	/// <summary>
	/// Получить результат проверки значения параметра <paramref name="parameterModel"/> в соответствии с переданными параметрами
	/// </summary>
	/// <param name="parameterModel">Модель параметра</param>
	/// <param name="value">Текущее значение параметра</param>
	/// <param name="result">Результат выполнения проверки</param>
	/// <param name="resultType">Тип результата выполнения проверки</param>
	/// <param name="description">Описание результата проверки</param>
	/// <returns>Результат проверки значения параметра</returns>
	private static ParameterValidationResult GetValidationResult(ParameterModel parameterModel,
		object value,
		decimal? calculatedValue,
		ValidationResult result,
		ValidationResultType resultType,
		string description,
		long? thresholdDescriptorId = null)
	{
		return new ParameterValidationResult
		{
			Parameter = parameterModel,
			Value = value,
			CalculatedValue = calculatedValue,
			Result = result,
			ResultType = resultType,
			Description = description,
			ThresholdDescriptorId = thresholdDescriptorId
		};
	}

	/// <summary>
	/// Получить числовое значение из объекта <paramref name="value"/>
	/// </summary>
	/// <param name="value">Объект, содержащий числовое значение</param>
	/// <returns>Числовое значение</returns>
	private static decimal? GetDecimal(object value)
	{
		decimal? convertedValue;

		try
		{
			// Conversion uses the current culture; values that cannot be converted become null and
			// are then treated like a missing value rather than raising.
			convertedValue = value is not null ? Convert.ToDecimal(value) : null;
		}
		catch
		{
			convertedValue = null;
		}

		return convertedValue;
	}

	/// <summary>
	/// Получить строковое значение из объекта <paramref name="value"/>
	/// </summary>
	/// <param name="value">Объект, содержащий строковое значение</param>
	/// <returns>Строковое значение</returns>
	private static string GetString(object value)
	{
		return value?.ToString();
	}

	/// <summary>
	/// Инициализация экземпляра <see cref="ParameterValidationService"/>
	/// </summary>
	/// <param name="thresholdDescriptorCache">Кэшированные имена порогов</param>
	/// <param name="localizer">Сервис локализации</param>
	public ParameterValidationService(ThresholdDescriptorCache thresholdDescriptorCache, ILocalizationService<LocalizationResources> localizer)
	{
		this.thresholdDescriptorCache = thresholdDescriptorCache;
		this.localizer = localizer;
	}

	private readonly ThresholdDescriptorCache thresholdDescriptorCache;
	private readonly ILocalizationService<LocalizationResources> localizer;
}
