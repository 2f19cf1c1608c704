/*
 * Contract to switch a journal-clearing setting off or on by its id.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public interface IClearJournalEntityService
    {
        public void Disable(long id);

        public void Enable(long id);
    }
}
