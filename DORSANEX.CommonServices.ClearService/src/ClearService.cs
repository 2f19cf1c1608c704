/*
 * Schedules and runs the daily purge of old rows from registered journal entity types. AddTypes
 * registers types with their ClearJournal defaults, and the journal data service stores which
 * types to clean. ClearDatabase is fired by a timer each day or called directly; it reads the
 * journals and calls Clear for each one. Clear reaches the generic ClearTable, which builds a
 * timestamp-before-cut-off predicate and deletes matching rows in small batches through the
 * removal service, each batch inside its own session-executor call.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Threading;
using System.Text;
using DORSANEX.CommonServices.SessionExecutor;
using Microsoft.Extensions.Logging;
using Lanlafen.Orm;
using Lanlafen.Reflection;
using IEntity = Lanlafen.Orm.IEntity;
using Math = System.Math;

namespace DORSANEX.CommonServices.ClearService
{
    public class ClearService : IClearService, IDisposable
    {
        private readonly ISessionExecutor sessionExecutor;
        private readonly ILogger logger;
        private readonly IEntityRemovalService removalService;
        private readonly IClearJournalDataService clearJournalDataService;

        /// <summary>
        /// Registered clearable types, keyed by Type.FullName. Only AddTypes fills it, and AddTypes
        /// also locks on it.
        /// </summary>
        private IDictionary<string, Type> TypesList { get; set; }

        /// <summary>
        /// Returns a new list, so callers cannot change the registry through it.
        /// </summary>
        public IList<Type> GetTypes()
        {
            return TypesList.Values.ToList();
        }

        public IList<ClearJournalEntity> GetJournals()
        {
            return clearJournalDataService.GetJournals();
        }

        public ClearJournalEntity GetJournal(long id)
        {
            return clearJournalDataService.GetJournal(id);
        }

        /// <summary>
        /// typeName must be a full name registered through AddTypes. Unknown names yield null
        /// without touching storage.
        /// </summary>
        public ClearJournalEntity Add(string typeName, int days, int? maxRecordCount)
        {
            if (TypesList.TryGetValue(typeName, out var type))
                return clearJournalDataService.Add(type, days, maxRecordCount);

            return null;
        }

        public ClearJournalEntity Add(Type type, int days, int? maxRecordCount)
        {
            return clearJournalDataService.Add(type, days, maxRecordCount);
        }

        public ClearJournalEntity Edit(long id, int days, int? maxRecordCount)
        {
            return clearJournalDataService.Edit(id, days, maxRecordCount);
        }

        public void Delete(long id)
        {
            clearJournalDataService.Delete(id);
        }

        public int Clear(Type type, DateTimeOffset toDate, int? maxRecorsCount)
        {
            // Closes the generic ClearTable over type through reflection, so type must be a class
            // implementing IEntity or MakeGenericMethod throws. Exceptions from ClearTable arrive
            // wrapped in TargetInvocationException.
            var methodInfo = typeof(ClearService).GetMethod("ClearTable", BindingFlags.NonPublic | BindingFlags.Instance);
            var genericMethodInfo = methodInfo.MakeGenericMethod(type);
            return (int)genericMethodInfo.Invoke(this, new object[] { toDate, maxRecorsCount });
        }

        public int Clear(long id)
        {
            var journal = clearJournalDataService.GetJournal(id);

            // An unknown id removes nothing and returns 0.
            if (journal == null)
                return 0;

            // The cut-off is the current local time minus the journal's Days. For example, Days 30
            // run at 03:00 on the 31st deletes rows stamped before 03:00 on the 1st.
            var toDate = DateTime.Now.AddDays(-journal.Days);
            return Clear(journal.ResolveType(), toDate, journal.MaxRecordCount);
        }

        private int ClearTable<T>(DateTimeOffset toDate, int? maxRecordsCount) where T : class, IEntity
        {
            // T must carry ClearJournalAttribute naming an existing property; otherwise this line
            // or the property lookups below throw.
            var timeStampFieldAttribute = typeof(T).GetCustomAttribute<ClearJournalAttribute>();
            var timeStampFieldName = timeStampFieldAttribute.TimeStampFieldName;
            logger.LogDebug("Clearing journal " + typeof(T).Name + ", time stamp field: " + timeStampFieldName);

            //формируем x => x.Date < toDate через Expression
            var parameterExpression = Expression.Parameter(typeof(T));
            var propertyExpression = Expression.Property(parameterExpression, timeStampFieldName);

            //нужно обработать случай когда в таблице записи с DateTimeOffset и DateTime
            var propertyType = typeof(T).GetProperty(timeStampFieldName).PropertyType;
            Expression<Func<T, bool>> lessThanExpression;

            // DateTimeOffset fields compare with toDate itself. Any other field type is compared
            // with toDate.DateTime, the clock time with its offset dropped.
            if (propertyType == typeof(DateTimeOffset))
                lessThanExpression = Expression.Lambda<Func<T, bool>>(
                    Expression.LessThan(propertyExpression, Expression.Constant(toDate)), parameterExpression);
            else
                lessThanExpression = Expression.Lambda<Func<T, bool>>(
                    Expression.LessThan(propertyExpression, Expression.Constant(toDate.DateTime)),
                    parameterExpression);

            // Rows are deleted in batches of at most REMOVE_BATCH_SIZE, each in its own
            // sessionExecutor call. With maxRecordsCount 250 the takes are 100, 100 and 50, and
            // the loop stops at 250. With null it runs until a batch finds no rows.
            int totalRemoved = 0, removedPerTranCount = 0;

            do
            {
                // The lambda sizes its Take from this per-iteration copy of the running total.
                var iterTotalRemoved = totalRemoved;
                removedPerTranCount = sessionExecutor.Execute<int>(() =>
                {
                    var cnt = RemoveOneByOne(Query
                        .All<T>()
                        .Where(lessThanExpression)
                        .Take(Math.Min(REMOVE_BATCH_SIZE,
                            (maxRecordsCount ?? Int32.MaxValue) - iterTotalRemoved)));

                    return cnt;
                });

                totalRemoved += removedPerTranCount;

                logger.LogDebug($"Removed rows: {removedPerTranCount}, total: {totalRemoved}.");
            } while (removedPerTranCount > 0 && totalRemoved < (maxRecordsCount ?? Int32.MaxValue));

            return totalRemoved;
        }

        const int REMOVE_BATCH_SIZE = 100;

        /// <summary>
        /// Enumerates the query and removes each entity through removalService, counting them.
        /// ClearTable uses that count to decide whether to loop again.
        /// </summary>
        private int RemoveOneByOne<T>(IQueryable<T> queryable) where T : class, IEntity
        {
            int cnt = 0;
            foreach (var entity in queryable)
            {
                removalService.RemoveEntity(entity);
                cnt++;
            }

            return cnt;
        }

        private readonly object lockObj = new object();

        public void ClearDatabase()
        {
            // The lockObj-guarded isClearing flag lets only one run proceed; a concurrent call
            // logs and returns at once.
            lock (lockObj)
            {
                if (isClearing)
                {
                    logger.LogInformation("Cannot start Database Clearing, already in progress.");
                    return;
                }

                isClearing = true;
            }

            var sw = System.Diagnostics.Stopwatch.StartNew();
            var results = new List<ClearResult>();

            try
            {
                // Journals are read and their types resolved inside one session, then copied into
                // DTOs for the clearing loop. Journals whose type is not loaded are logged and
                // skipped.
                var request = sessionExecutor.Execute(() =>
                {
                    var journals = clearJournalDataService.GetJournals();
                    var tmp = new List<ClearJournalEntityDto>();
                    foreach (var j in journals)
                    {
                        var type = j.ResolveType();
                        if (type == null)
                        {
                            logger.LogInformation("Found unknown type " + j.AssemblyName + " " + j.TypeName);
                            continue;
                        }

                        var journal = new ClearJournalEntityDto(type, j.Days, j.MaxRecordCount);
                        tmp.Add(journal);
                    }

                    return new ClearServiceRequest(tmp.ToArray());
                });

                for (var i = 0; i < request.Journals.Length; i++)
                {
                    var item = request.Journals[i];
                    // Each journal is cleared in its own try, so a failure is recorded as a Fail
                    // result and the remaining journals still run.
                    try
                    {
                        var toDate = DateTime.Now.AddDays(-item.Days);
                        var removed = Clear(item.EntityType, toDate, item.MaxRecordCount);
                        results.Add(ClearResult.Success(item.EntityType, removed));
                    }
                    catch (Exception ex)
                    {
                        logger.LogError(ex, $"Could not clear journal {item.EntityType}");
                        results.Add(ClearResult.Fail(item.EntityType, ex.Message));
                    }
                }
            }
            catch (Exception ex)
            {
                logger.LogError(ex, "Exception during clear database:");
            }
            finally
            {
                // Builds one summary line per journal. Any exception here is swallowed so that
                // isClearing is still reset below.
                try
                {
                    var sb = new StringBuilder();
                    foreach (var res in results)
                    {
                        sb.Append($"{res.EntityType}: {res.Result}. ");
                        var success = res as ClearSuccessResult;
                        if (success != null)
                            sb.Append($"Removed: {success.RemovedRecords}");
                        var fail = res as ClearFailResult;
                        if (fail != null)
                            sb.Append($"Reason: {fail.Message}");
                        sb.AppendLine();
                    }

                    logger.LogInformation(
                        $"Finished clear database. Clear time: {sw.Elapsed}, Details: {sb}");
                }
                catch
                {
                }

                // Resetting the flag in finally lets the next tick or caller start a new run even
                // after an error.
                lock (lockObj)
                {
                    isClearing = false;
                }
            }
        }

        /// <summary>
        /// Timer callback. It swallows every exception, because one escaping a thread-pool timer
        /// callback would go unhandled.
        /// </summary>
        private void TimerMethod(object state)
        {
            try
            {
                ClearDatabase();
            }
            catch
            {
            }
        }


        private Timer timer;
        private bool isClearing;

        /// <summary>
        /// Each type must carry ClearJournalAttribute, whose Days and MaxItemCount go to Add; Add
        /// returns any existing journal for the type unchanged. Types are keyed by FullName, and a
        /// repeated one is kept once.
        /// </summary>
        public void AddTypes(IList<Type> types)
        {
            lock (TypesList)
            {
                foreach (var type in types)
                {
                    var attribute = type.GetAttribute<ClearJournalAttribute>();
                    Add(type, attribute.Days, attribute.MaxItemCount);
                    if (!TypesList.ContainsKey(type.FullName))
                        TypesList.Add(type.FullName, type);
                }
            }
        }

        /// <summary>
        /// Disposing the timer stops future ticks; a run already in progress is not waited for.
        /// </summary>
        public void Stop()
        {
            timer?.Dispose();
            timer = null;
        }

        private bool disposed;

        /// <summary>
        /// The disposed flag makes repeated calls no-ops.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposed)
                return;
            if (disposing)
            {
                Stop();
            }

            disposed = true;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public ClearService(ISessionExecutor sessionExecutor,
            IClearJournalDataService clearJournalDataService, ILogger logger, IEntityRemovalService removalService)
        {
            this.sessionExecutor = sessionExecutor ?? throw new ArgumentNullException(nameof(sessionExecutor));
            this.logger = logger ?? throw new ArgumentNullException(nameof(logger));
            this.removalService = removalService ?? throw new ArgumentNullException(nameof(removalService));
            this.clearJournalDataService = clearJournalDataService ??
                                           throw new ArgumentNullException(nameof(clearJournalDataService));

            TypesList = new Dictionary<string, Type>();

            // Schedules the first run for the next 03:00 local time and repeats it daily. Built at
            // 14:00, the first tick comes 13 hours later; built at 01:00, it comes after 2 hours.
            var now = DateTime.Now;
            var next25March = new DateTime(now.Year, now.Month, now.Day, 3, 00, 0);
            if (next25March < now)
                next25March = next25March.AddDays(1);

            var diff = next25March - now;

            timer = new Timer(TimerMethod, null, diff, TimeSpan.FromDays(1));
        }
    }
}
