/*
 * Groups three names for an indicator: its state, state field and own name.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;

public class IndicatorNamesInfo
{
	public string StateName { get; set; }

	public string StateFieldName { get; set; }

	public string Name { get; set; }
}
