using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using DORSANEX.Core.Services;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Кеш для выбранных данных.
    /// </summary>
    /// <typeparam name="TKey">Тип ключа кеша.</typeparam>
    /// <typeparam name="T">Тип кешируемых данных.</typeparam>
    public class DiagramCache<TKey, T> where T : IHasDatePeriod, IHasId
    {
        private readonly Func<TKey, DateTime, IEnumerable<T>> getter;
        private readonly IDateTimeOffsetProvider dateTimeOffsetProvider;

        private readonly ConcurrentDictionary<TKey, ConcurrentDictionary<long, T>> dictionary = new ConcurrentDictionary<TKey, ConcurrentDictionary<long, T>>();

        /// <summary>
        /// Возвращает список всех экземпляров кукеширумой модели <typeparamref name="T"/>.
        /// </summary>
        /// <param name="key">Ключ кеша, по которому выбираются данные из хранилища.</param>
        /// <returns>Коллекция кешируемых объектов <typeparamref name="T"/>.</returns>
        public List<T> Get(TKey key)
        {
            // Builds the per-key cache on first request from data for the current local time; the
            // result is a new list ordered by StartDate on every call.
            return dictionary.GetOrAdd(key, x => Build(x, dateTimeOffsetProvider.Now.LocalDateTime)).Select(x => x.Value).OrderBy(x => x.StartDate).ToList();
        }

        private ConcurrentDictionary<long, T> Build(TKey key, DateTime date)
        {
            // ToDictionary throws if the getter returns two items with the same Id.
            return new ConcurrentDictionary<long, T>(getter(key, date).ToDictionary(x => x.Id));
        }
        /// <summary>
        /// Добавляет или обновляет кеш состояний оборудования.
        /// </summary>
        /// <param name="key">Ключ кеша, по которому будет добавлено или обновлено состояние оборудования.</param>
        /// <param name="model">Модель, будет добавлена или обновлена в кеше.</param>
        /// <param name="dateTime">Дата и время состояния оборудования, на случай если в кеше нет данных и его необходимо построить.</param>
        public void AddOrUpdate(TKey key, T model, DateTime dateTime)
        {
            // If the key has no cache yet, it is built from the store for dateTime and the given
            // model is not added separately.
            this.dictionary.AddOrUpdate(key, k => this.Build(k, dateTime),
                (k, current) =>
                {
                    // An existing item with the same Id is replaced wholesale.
                    current.AddOrUpdate(model.Id, model, (id, currentData) => model);
                    return current;
                });
        }

        /// <summary>
        /// Метод для удаления данных из кеша состояний оборудования.
        /// </summary>
        /// <param name="filter">Функция, отфильтровывающая данные для удаления.</param>
        public void Remove(Func<T, bool> filter)
        {
            foreach (var cache in this.dictionary.Select(x => x.Value))
            {
                // Ids are collected into an array first so removal does not alter the sequence
                // being filtered.
                foreach (var item in cache.Values.Where(filter).Select(x => x.Id).ToArray())
                {
                    cache.TryRemove(item, out _);
                }
            }
        }

        /// <summary>
        /// Инициализирует новый экземпляр класса <see cref="DiagramCache{TKey, T}"/>.
        /// </summary>
        /// <param name="getter">Функция выборки данных из хранилища по ключу и дате.</param>
        /// <param name="dateTimeOffsetProvider">Поставщик текущего времени.</param>
        public DiagramCache(Func<TKey, DateTime, IEnumerable<T>> getter, IDateTimeOffsetProvider dateTimeOffsetProvider)
        {
            this.getter = getter;
            this.dateTimeOffsetProvider = dateTimeOffsetProvider;
        }
    }
}
