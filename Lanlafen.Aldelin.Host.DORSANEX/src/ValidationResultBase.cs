namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Результат проверки
/// </summary>
public abstract class ValidationResultBase
{
	/// <summary>
	/// Результат проверки
	/// </summary>
	public ValidationResult Result { get; set; }

	/// <summary>
	/// Тип результата
	/// </summary>
	public ValidationResultType ResultType { get; set; }

	/// <summary>
	/// Дополнительное описание результата
	/// </summary>
	public string Description { get; set; }
}
