/*
 * Page kinds; the numbering skips one, so the value one matches no member.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;

public enum PageType
{
	Default = 0,
	Jobs = 2,
	Dashboard = 3,
	Operator = 4,
}
