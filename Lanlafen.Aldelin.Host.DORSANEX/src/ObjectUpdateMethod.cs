namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Метод обновления объекта.
/// </summary>
public enum ObjectUpdateMethod
{
	/// <summary>
	/// Patch is 0, so it is the default update method.
	/// </summary>
	Patch = 0,
	Put = 1
}
