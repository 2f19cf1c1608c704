using System.Globalization;
using DORSANEX.Core.Localization;
using Lanlafen.DORSANEX.Host.IndicatorValidation;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Вспомогательный класс при проведении проверки и заполнении её результата проверки
/// </summary>
public class ValidationHelper
{
	/// <summary>
	/// Разделитель
	/// </summary>
	internal const char Separator = '/';

	/// <summary>
	/// Получить общий результат проверки 
	/// </summary>
	/// <param name="validationResults">Результаты проверки, для которых необходимо получить общий результат.</param>
	/// <returns>Общий результат проверки.</returns>
	internal static ValidationResult GetValidationResult(ValidationResultBase[] validationResults)
	{
		// Null or empty input yields Unknown, not Valid.
		if (validationResults == null || validationResults.Length == 0)
		{
			return ValidationResult.Unknown;
		}

		// Precedence is Unknown over Invalid over Valid: e.g. {Valid, Invalid, Unknown} gives
		// Unknown, {Valid, Invalid} gives Invalid.
		var results = new HashSet<ValidationResult>(validationResults.Select(x => x.Result));

		if (results.Contains(ValidationResult.Unknown))
		{
			return ValidationResult.Unknown;
		}

		return results.Contains(ValidationResult.Invalid) ? ValidationResult.Invalid : ValidationResult.Valid;
	}

	///  <summary>
	///  Получить описание результата проверки 
	///  </summary>
	///  <param name="result">Результат проверки, для которого необходимо получить описание.</param>
	///  <param name="localizer">Сервис локализации.</param>
	/// <returns>Описание результата проверки.</returns>
	internal static string GetCommonValidationResultMessage(ValidationResult result, ILocalizationService<LocalizationResources> localizer)
	{
		switch (result)
		{
			case ValidationResult.Valid:
			{
				return localizer.Translate("validationIsOk");
			}

			// Invalid and other results get an empty message; details are expected in the nested
			// results.
			case ValidationResult.Invalid:
			{
				return String.Empty;
			}

			default:
				return String.Empty; 
			}
	}

	/// <summary>
	/// Преобразовать значение <paramref name="value"/> к десятичному значению
	/// </summary>
	/// <param name="value">Преобразуемое значение</param>
	/// <returns>Курректное значение типа decimal? или значение по умолчанию в случае ошибки</returns>
	internal static decimal? CovertToDecimal(object value)
	{
		if(value == null)
			return null;

		try
		{
			// Uses the invariant culture, unlike the parameter service conversion, so "1.5" parses
			// regardless of server locale.
			return Convert.ToDecimal(value, CultureInfo.InvariantCulture);
		}
		catch
		{
			return default(decimal?);
		}
	}

	/// <summary>
	/// Сформировать строку результата по представленному значению числа
	/// </summary>
	/// <param name="value">Отображаемое значение</param>
	/// <returns>Результат форматирования представленного значения</returns>
	public static string Format(decimal? value)
	{
		// Up to 28 fractional digits with trailing zeros dropped, e.g. 3.1400 gives "3.14" and 5.0
		// gives "5".
		return value == null? null : value.Value.ToString("0.#############################");
	}
}
