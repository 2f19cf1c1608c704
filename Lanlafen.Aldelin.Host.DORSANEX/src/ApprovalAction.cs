/*
 * Actions that may need approval; Undefined is 0 and the rest are numbered implicitly in order.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public enum ApprovalAction
    {
        Undefined = 0,
        UnfinishedCompletion,
        UnorderedStart,
        Postpone,
        RegisterNegativeShiftOutput
    }
}
