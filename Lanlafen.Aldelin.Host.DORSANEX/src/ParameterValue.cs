namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Сведения о значение параметра индикатора
/// </summary>
public class ParameterValue
{
	/// <summary>
	/// Название параметра индикатора
	/// </summary>
	public required string Name { get; set; }

	/// <summary>
	/// Значение параметра индикатора
	/// </summary>
	public required object Value { get; set; }
}
