/*
 * Department-specific type that adds no members to the inherited id-and-name model.
 */
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class DepartmentThinModel : IdNameModel
{
}
