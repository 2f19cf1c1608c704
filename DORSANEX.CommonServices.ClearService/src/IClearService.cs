using System;
using System.Collections.Generic;
using Lanlafen.Orm;

namespace DORSANEX.CommonServices.ClearService
{
    /// <summary>
    /// Public surface for registering, editing and clearing journals, and for stopping the daily
    /// clearing run.
    /// </summary>
    public interface IClearService
    {
        /// <summary>
        /// Получить список типов для очистки
        /// </summary>
        IList<Type> GetTypes();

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
        ClearJournalEntity Add(string typeName, int days, int? maxRecordCount);

        /// <summary>
        /// Добавить журнал на очистку
        /// </summary>
        ClearJournalEntity Add(Type type, int days, int? maxRecordCount);

        /// <summary>
        /// Редактировать журнал
        /// </summary>
        ClearJournalEntity Edit(long id, int days, int? maxRecordCount);

        /// <summary>
        /// Удалить запись о журнале
        /// </summary>
        void Delete(long id);

        /// <summary>
        /// Deletes records older than toDate; maxRecorsCount caps the total removed, and null means
        /// no cap.
        /// </summary>
        int Clear(Type type, DateTimeOffset toDate, int? maxRecorsCount);

        /// <summary>
        /// Clears one journal by its stored settings; returns 0 for an unknown id.
        /// </summary>
        int Clear(long id);

        void AddTypes(IList<Type> types);

        /// <summary>
        /// Cancels the daily timer; runs already in progress finish normally.
        /// </summary>
        void Stop();

        void ClearDatabase();
    }
}
