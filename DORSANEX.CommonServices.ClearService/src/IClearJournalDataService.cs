using System;
using System.Collections.Generic;
using Lanlafen.Orm;

namespace DORSANEX.CommonServices.ClearService
{
    /// <summary>
    /// Storage for the journal registrations the clearing service works from.
    /// </summary>
    public interface IClearJournalDataService
    {
        /// <summary>
        /// Получить список журналов на очистку
        /// </summary>
        IList<ClearJournalEntity> GetJournals();

        /// <summary>
        /// Получить журнал по id
        /// </summary>
        ClearJournalEntity GetJournal(long id);

        /// <summary>
        /// Добавить журнал на очистку
        /// </summary>
        ClearJournalEntity Add(Type clearable, int days, int? maxRecordCount);

        /// <summary>
        /// Редактировать журнал
        /// </summary>
        public ClearJournalEntity Edit(long id, int days, int? maxRecordCount);

        /// <summary>
        /// Удалить запись о журнале
        /// </summary>
        void Delete(long id);
    }
}
