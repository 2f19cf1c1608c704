/*
 * Response holding a saved item's long Id and its Text.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public sealed class SignalTimePeriodSaveResponse
    {
        public long Id { get; set; }
        public string Text { get; set; }
    }
}
