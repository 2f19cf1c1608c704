/*
 * The kind of parameter value, numeric or text, with Numeric as the default at zero.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;

public enum ParameterType
{
	Numeric = 0,
	Text = 1,
}
