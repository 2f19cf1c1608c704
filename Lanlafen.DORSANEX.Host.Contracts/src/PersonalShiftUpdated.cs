/*
 * Adds nothing to the base class, and its implicit constructor calls the protected parameterless
 * one.
 */
namespace Lanlafen.DORSANEX.Host.Contracts;

public class PersonalShiftUpdated : PersonalShiftBaseAction
{
}
