/*
 * Pairs an opened shift event with a closed one, and either of them may be null.
 */
namespace Lanlafen.DORSANEX.Host.Contracts;

public class PersonalShiftChanged
{
    public PersonalShiftBaseAction Opened { get; set; }
    public PersonalShiftBaseAction Closed { get; set; }
}
