using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Результат проверки набора параметров для выбранной управляющей программы
/// </summary>
public class ParameterSetValidationResult : ValidationResultBase
{
	/// <summary>
	/// Идентификатор и имя набора параметров
	/// </summary>
	public required IdNameModel ParameterSet { get; set; }

	/// <summary>
	/// Результат проверки параметров
	/// </summary>
	public ParameterValidationResult[] ParameterValidationResults { get; set; } = Array.Empty<ParameterValidationResult>();
}
