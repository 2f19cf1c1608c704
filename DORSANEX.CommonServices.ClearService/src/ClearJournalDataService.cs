/*
 * Reads and changes the ClearJournalEntity rows that say which entity types are purged and how.
 * GetJournals lists only enabled rows, and Delete clears Enabled rather than removing the row. A
 * deleted journal therefore drops out of the list but can still be fetched by id.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using Lanlafen.Orm;

namespace DORSANEX.CommonServices.ClearService
{
    public class ClearJournalDataService : IClearJournalDataService
    {
        public IList<ClearJournalEntity> GetJournals()
        {
            return Query.All<ClearJournalEntity>()
                .Where(it => it.Enabled)
                .ToList();
        }

        public ClearJournalEntity GetJournal(long id)
        {
            return Query.SingleOrDefault<ClearJournalEntity>(id);
        }

        public ClearJournalEntity Add(Type type, int days, int? maxRecordCount)
        {
            // The lookup by full type name ignores Enabled. An existing row, even a disabled one,
            // comes back unchanged, and days and maxRecordCount are then ignored.
            var existing = Query.All<ClearJournalEntity>()
                .FirstOrDefault(it => it.TypeName == type.FullName);

            if (existing != null)
                return existing;

            return new ClearJournalEntity
            {
                TypeName = type.FullName,
                AssemblyName = type.Assembly.GetName().Name,
                Days = days,
                MaxRecordCount = maxRecordCount,
                Enabled = true
            };
        }

        public ClearJournalEntity Edit(long id, int days, int? maxRecordCount)
        {
            var result = Query.Single<ClearJournalEntity>(id);
            result.Days = days;
            result.MaxRecordCount = maxRecordCount;
            return result;
        }

        public void Delete(long id)
        {
            Query.Single<ClearJournalEntity>(id).Enabled = false;
        }
    }
}
