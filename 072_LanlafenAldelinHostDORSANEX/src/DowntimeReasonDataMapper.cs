using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Carries no state or logic of its own.
    /// </summary>
    public class DowntimeReasonDataMapper : IDowntimeReasonDataMapper
    {
        public DowntimeReasonDataMapper()
        {
        }
    }
}
