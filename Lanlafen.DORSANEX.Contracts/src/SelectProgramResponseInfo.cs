/*
 * Response type for program selection that carries no data.
 */
namespace Lanlafen.DORSANEX.Contracts;

public class SelectProgramResponseInfo
{

}
