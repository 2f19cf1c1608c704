namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Результат проверки параметра для выбранного набора параметров
/// </summary>
public class ParameterValidationResult : ValidationResultBase
{
	/// <summary>
	/// Модель параметра
	/// </summary>
	public required ParameterModel Parameter { get; set; }

	/// <summary>
	/// Значение параметра, для которого был выполнен расчёт и получен <see cref="ValidationResultBase.Result"/>
	/// </summary>
	public object Value { get; set; }
	
	/// <summary>
	/// Рассчитанное значение параметра, по которому получен <see cref="ValidationResultBase.Result"/>
	/// </summary>

	public decimal? CalculatedValue { get; set; }

	/// <summary>
	/// Идентификатор порога, который был в последнюю очередь пройден при вычислении результата
	/// </summary>
	public long? ThresholdDescriptorId { get; set; }
}
