namespace DORSANEX.Core.Grid
{
	/// <summary>
	/// An object shown by its name; grid filters on such a field compare its Name.
	/// </summary>
	public interface IDescriptive
	{
		string Name { get; }
	}
}
