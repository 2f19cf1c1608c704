using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Результат проверки рабочего центра
/// </summary>
public class WorkCenterValidationResult: ValidationResultBase
{
	/// <summary>
	/// Время, когда был произведен расчёт
	/// </summary>
	public required DateTimeOffset Timestamp { get; set; }

	/// <summary>
	/// Идентификатор и имя рабочего центра, для которого был произведен расчёт
	/// </summary>
	public IdNameModel WorkCenter { get; set; }

	/// <summary>
	/// Результаты проверок по управляющим программам
	/// </summary>
	public ControlProgramValidationResult[] ControlProgramValidationResults { get; set; } = Array.Empty<ControlProgramValidationResult>();
}
