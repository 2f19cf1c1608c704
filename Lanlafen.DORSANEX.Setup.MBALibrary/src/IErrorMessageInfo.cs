/*
 * Exposes one settable error message string on implementing types.
 */
namespace Lanlafen.DORSANEX.Setup.MBALibrary
{
    public interface IErrorMessageInfo
    {
        string ErrorMessage { get; set; }
    }
}
