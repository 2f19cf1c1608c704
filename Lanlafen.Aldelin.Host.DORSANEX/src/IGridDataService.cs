/*
 * Finds a grid descriptor by id, which gives its key field and row generator.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;

public interface IGridDataService
{
	IGridDescriptor GetGridDescriptor(string gridId);
}

public interface IGridDescriptor
{
	string Id { get; }

	string KeyField { get; }

	IGridGenerator GetGridGenerator();
}
