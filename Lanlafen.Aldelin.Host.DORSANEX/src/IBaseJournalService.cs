/*
 * Returns filtered journal rows of an Id-bearing view model as a grid result.
 */
using DORSANEX.Core.Contracts;
using DORSANEX.Core.Grid;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public interface IBaseJournalService<TViewModel> where TViewModel : IIdContainer
    {
        GridRequestResult<TViewModel> GetJournalData(JournalFilter filter);
    }
}
