namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Результат проверки управляющей программы на рабочем центре
/// </summary>
public class ControlProgramValidationResult : ValidationResultBase
{
	/// <summary>
	/// Идентификатор управляющей программы, для которой был произведен расчет
	/// </summary>
	public required string ControlProgram { get; set; }

	/// <summary>
	/// Пути подпрограмм
	/// </summary>
	public string[] Subprograms { get; set; } = Array.Empty<string>();

	/// <summary>
	/// Результаты проверок по наборам параметров
	/// </summary>
	public ParameterSetValidationResult[] ParameterSetValidationResults { get; set; } = Array.Empty<ParameterSetValidationResult>();
}
