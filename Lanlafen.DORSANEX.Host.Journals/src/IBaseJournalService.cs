/*
 * Declares a single query that turns a JournalFilter into grid results of an IIdContainer view
 * model.
 */
using DORSANEX.Core.Contracts;
using DORSANEX.Core.Grid;

namespace Lanlafen.DORSANEX.Host.Journals;

public interface IBaseJournalService<TViewModel> where TViewModel: IIdContainer
{
    GridRequestResult<TViewModel> GetJournalData(JournalFilter filter);
}
