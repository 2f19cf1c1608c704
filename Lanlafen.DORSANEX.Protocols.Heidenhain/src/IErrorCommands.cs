/*
 * Internal contract for reading errors through ref arguments, looking up a description by error
 * number and channel, and clearing all errors with a Result.
 */
namespace Lanlafen.DORSANEX.Protocols.Heidenhain
{
    internal interface IErrorCommands
    {
        string GetErrorDescription(int lErrorNumber, int lChannel);
        void GetFirstError(ref int pErrorGroup, ref int plErrorNumber, ref int pErrorClass, ref string pbstrError,
            ref int plChannel);
        void GetNextError(ref int pErrorGroup, ref int plErrorNumber, ref int pErrorClass, ref string pbstrError,
            ref int plChannel);
        Result ClearAllErrors();
    }
}
