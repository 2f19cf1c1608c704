/*
 * Turns clearing on or off for one stored journal-clearing setting, found by its id, by setting
 * its Enabled flag on the entity in the current session.
 */
using DORSANEX.Core.DO.Context;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class ClearJournalEntityService : IClearJournalEntityService
{
    private readonly IDatabaseContext dbContext;
    
    public void Enable(long id) => dbContext.Session.Query.Single<ClearJournalEntity>(id).Enabled = true;
    
    public void Disable(long id) => dbContext.Session.Query.Single<ClearJournalEntity>(id).Enabled = false;


    public ClearJournalEntityService(IDatabaseContext dbContext)
    {
        this.dbContext = dbContext;
    }
}
