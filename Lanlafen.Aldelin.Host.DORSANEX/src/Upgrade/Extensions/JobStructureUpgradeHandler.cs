/*
 * Migrates a database from the Job → JobTechnology ← TechnologyStage model to the Job →
 * TechnologyStage model. The four overrides depend on the host calling them in order. OnPrepare
 * captures the stored schema. AddUpgradeHints tells the ORM which old fields and types to drop,
 * rename or retype. OnSchemaReady reads old columns and links with SQL into the dictionaries
 * below. OnUpgrade, after the schema change, writes that saved data onto the new entities. When
 * the JobTechnology table is absent at construction, every override only calls its base method, so
 * an already migrated database passes through unchanged.
 */
using Microsoft.Extensions.DependencyInjection;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Orm;
using Lanlafen.Orm.Services;
using Lanlafen.Orm.Upgrade;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.DORSANEX;
using Lanlafen.Sql.Model;
namespace Lanlafen.Aldelin.Host.DORSANEX.Upgrade.Extensions
{
    /// <summary>
    /// Upgrade-хэндлер для преобразования связи производственного задания с этапом технологического процесса:
    /// переход от модели "Job --> JobTechnology <-- TechnologyStage" к модели "Job --> TechnologyStage"
    /// </summary>
    public class JobStructureUpgradeHandler : DorsanexUpgradeHandlerExtension
    {
        /// <summary>
        /// Set once in the constructor, before any hook runs, and read by every override to decide
        /// whether to do any work.
        /// </summary>
        readonly bool needUpgrade = false;

        // Параметры старого маршрута в формате [производственное задание -> краткая информация о нем].
        Dictionary<long, JobShortInfo> jobInfo = new Dictionary<long, JobShortInfo>();

        // Соответствие [JobTechnology -> Job]
        Dictionary<long, long> jobTechnologyToJobMap = new Dictionary<long, long>();

        // Соответствие [NCProgramTechnologyOperationProgramVersionAssociation -> JobTechnology]
        Dictionary<long, long> programAssociationToJobTechnologyMap = new Dictionary<long, long>();

        // Соответствие [JobTechnologyCycleRun -> JobTechnology]
        Dictionary<long, long> cycleToJobTechnologyMap = new Dictionary<long, long>();

        // Соответствие [JobTechnologyOperationRun -> JobTechnology]
        Dictionary<long, long> operationToJobTechnologyMap = new Dictionary<long, long>();

        /// <summary>
        /// Schema of the database as stored before the upgrade, captured in OnPrepare.
        /// BuildSelectCommand looks tables and columns up here by name, which is how it reaches
        /// columns such as PlannedDuration, Order and JobTechnology.Id that this class names only
        /// as strings.
        /// </summary>
        Schema extractedDefaultSchema;

        public JobStructureUpgradeHandler()
        {
            // Checked against the current database; once JobTechnology has been removed, a later
            // run constructs the handler with needUpgrade false.
            if (UpgradeUtils.TableExists("JobTechnology"))
            {
                needUpgrade = true;
            }
        }

        public override void OnPrepare()
        {
            base.OnPrepare();

            if (!needUpgrade)
            {
                return;
            }

            // A separate connection, opened only to read the schema and disposed before OnPrepare
            // returns.
            var driver = UpgradeUtils.GetDriver();
            using (var con = driver.CreateConnection())
            {
                con.Open();
                extractedDefaultSchema = driver.ExtractDefaultSchema(con);
            }
        }

        public override void AddUpgradeHints(ISet<UpgradeHint> hints)
        {
            base.AddUpgradeHints(hints);

            if (!needUpgrade)
            {
                return;
            }

            // Производственные задания
            hints.Add(new RemoveFieldHint(typeof(Job), "PlannedDuration"));
            // These Job fields are removed from the model; PlannedDuration is read first in
            // OnSchemaReady so that OnUpgrade can turn it into PlannedEnd.
            hints.Add(new RemoveFieldHint(typeof(Job), "CurrentRunPeriod"));
            hints.Add(new RemoveFieldHint(typeof(Job), "RunPeriods"));

            // Производственная программа
            hints.Add(new RemoveFieldHint(typeof(ProductionJob), "Order"));
            hints.Add(new RemoveFieldHint(typeof(ProductionJob), "JobTechnology"));

            // Ассоциация связи с УП с JobTechnology (которая переезжает в ProductionJob)
            hints.Add(new RemoveFieldHint(typeof(NCProgramTechnologyOperationProgramVersionAssociation), "JobTechnology"));

            // Сущности запуска производственных программ (их перекидываем на Job)
            hints.Add(new RemoveFieldHint("Lanlafen.Aldelin.Host.DORSANEX.JobTechnologyOperationRun", "JobTechnology"));
            hints.Add(new RemoveFieldHint("Lanlafen.Aldelin.Host.DORSANEX.JobTechnologyCycleRun", "JobTechnology"));
            // The renames carry the existing run rows over to JobCycleRun and JobOperationRun.
            // OnUpgrade relies on this when it looks up those entities' Ids in
            // cycleToJobTechnologyMap and operationToJobTechnologyMap.
            hints.Add(new RenameTypeHint("Lanlafen.Aldelin.Host.DORSANEX.JobTechnologyCycleRun", typeof(JobCycleRun)));
            hints.Add(new RenameTypeHint("Lanlafen.Aldelin.Host.DORSANEX.JobTechnologyOperationRun", typeof(JobOperationRun)));
            hints.Add(new ChangeFieldTypeHint(typeof(JobOperationRun), nameof(JobOperationRun.CycleRun)));

            // И удаляем JobTechnology
            hints.Add(new RemoveTypeHint("Lanlafen.Aldelin.Host.DORSANEX.JobTechnology"));
        }

        public override void OnSchemaReady(UpgradeContext upgradeContext)
        {
            base.OnSchemaReady(upgradeContext);

            // Old data is read only when needUpgrade is set and the stage is not Final, so the
            // dictionaries are filled before OnUpgrade uses them.
            if (needUpgrade && upgradeContext.Stage != UpgradeStage.Final)
            {
                var session = Session.Current;
                var sqlAccessor = session.Services.Get<DirectSqlAccessor>();
                var queryBuilder = session.Services.Get<QueryBuilder>();

                // Builds a SELECT of the given columns from a table in extractedDefaultSchema and
                // compiles it to provider SQL text. Dotted names such as "JobTechnology.Id" are
                // used as they stand to find the stored column.
                string BuildSelectCommand(string tableName, string[] columns)
                {
                    Sql.Dml.SqlTableRef table = Sql.SqlDml.TableRef(extractedDefaultSchema.Tables[tableName]);
                    var q = Sql.SqlDml.Select(table);
                    q.Columns.AddRange(columns.Select(cd => table.Columns[cd]));
                    return queryBuilder
                        .CompileQuery(q)
                        .GetCommandText();
                }

                // Получим и сохраним информацию о параметрах всех производственных заданий
                {
                    // Every Job row gets a jobInfo entry here first, so the jobInfo[job.Id] lookup
                    // in OnUpgrade finds an entry for each Job read at this point.
                    using var command = sqlAccessor.CreateCommand();

                    command.CommandText = BuildSelectCommand("Job", new[] { nameof(Job.Id), "PlannedDuration" });
                    using var reader = command.ExecuteReader();

                    // PlannedDuration is decoded through the driver's TimeSpan type mapping rather
                    // than a plain reader getter, so it is read in whatever stored form the
                    // provider uses.
                    var translator = (session.Services.Get<Lanlafen.Orm.Providers.SessionHandler>() as Lanlafen.Orm.Providers.SqlSessionHandler).Connection.Driver.TypeMappings[typeof(TimeSpan)];

                    while (reader.Read())
                    {
                        var jobId = reader.GetInt64(0);
                        var info =  new JobShortInfo { JobId = jobId };
                        info.Duration = (TimeSpan?)translator.ReadValue(reader, 1);
                        jobInfo.Add(jobId, info);
                    }
                }

                // Получим и сохраним информацию о JobTechnology для каждого NCProgramTechnologyOperationProgramVersionAssociation
                {
                    using var command = sqlAccessor.CreateCommand();

                    // Together with jobTechnologyToJobMap, this pass lets OnUpgrade follow the
                    // path association → JobTechnology → Job.
                    command.CommandText = BuildSelectCommand("NCProgramTechnologyOperationProgramVersionAssociation", new[] { nameof(NCProgramTechnologyOperationProgramVersionAssociation.Id), "JobTechnology.Id" });
                    using var reader = command.ExecuteReader();

                    while (reader.Read())
                    {
                        var associationId = reader.GetInt64(0);
                        var jobTechnologyId = reader.GetFieldValueOrDefault<long>(1);

                        // Assigned through the indexer rather than Add, so a repeated association
                        // Id keeps the last value read.
                        programAssociationToJobTechnologyMap[associationId] = jobTechnologyId;
                    }
                }

                // Получим и сохраним инфориацию о JobTechnology: ее производственном задании и Id этапа ТП
                {
                    using var command = sqlAccessor.CreateCommand();

                    // Example: the row (7, 3, 12) sets JobTechnologyObjectId 7 and
                    // TechnologyStageId 12 on jobInfo[3], and sets jobTechnologyToJobMap[7] = 3.
                    command.CommandText = BuildSelectCommand("JobTechnology", new[] { "Id", "ProductionJob.Id", "TechnologyStage.Id" });
                    using var reader = command.ExecuteReader();

                    while (reader.Read())
                    {
                        var jobTechId = reader.GetInt64(0);
                        var jobId = reader.GetInt64(1);
                        var technologyStageId = reader.GetInt64(2);

                        // Creates an entry when the Job pass did not, so each job has a single
                        // record. If one job has several JobTechnology rows, the last row read
                        // decides its stage.
                        if (!jobInfo.TryGetValue(jobId, out var info))
                        {
                            info = new JobShortInfo { JobId = jobId };
                            jobInfo.Add(jobId, info);
                        }
                        info.JobTechnologyObjectId = jobTechId;
                        info.TechnologyStageId = technologyStageId;

                        // Add throws on a repeated JobTechnology Id, unlike the indexer assignment
                        // used for associations.
                        jobTechnologyToJobMap.Add(jobTechId, jobId);
                    }
                }

                // Получим и сохраним инфориацию ProductionJob: наименование
                {
                    using var command = sqlAccessor.CreateCommand();

                    // The ProductionJob Id is used as a Job key, and its old Order text becomes
                    // the job name in OnUpgrade.
                    command.CommandText = BuildSelectCommand("ProductionJob", new[] { nameof(ProductionJob.Id), "Order" });
                    using var reader = command.ExecuteReader();

                    while (reader.Read())
                    {
                        var jobId = reader.GetInt64(0);
                        var productionJobNic = reader.GetString(1);

                        if (!jobInfo.TryGetValue(jobId, out var info))
                        {
                            info = new JobShortInfo { JobId = jobId };
                            jobInfo.Add(jobId, info);
                        }
                        info.Name = productionJobNic;
                    }
                }

                // Получим и сохраним инфориацию для JobTechnologyCycleRun
                {
                    using var command = sqlAccessor.CreateCommand();

                    // Cycle runs and operation runs are keyed by their own Ids, which OnUpgrade
                    // matches against the renamed JobCycleRun and JobOperationRun entities.
                    command.CommandText = BuildSelectCommand("JobTechnologyCycleRun", new[] { "Id", "JobTechnology.Id" });
                    using var reader = command.ExecuteReader();

                    while (reader.Read())
                    {
                        var jobCycleRunId = reader.GetInt64(0);
                        var jobTechnologyId = reader.GetInt64(1);

                        cycleToJobTechnologyMap.Add(jobCycleRunId, jobTechnologyId);
                    }
                }

                // Получим и сохраним инфориацию для JobTechnologyOperationRun
                {
                    using var command = sqlAccessor.CreateCommand();

                    command.CommandText = BuildSelectCommand("JobTechnologyOperationRun", new[] { "Id", "JobTechnology.Id" });
                    using var reader = command.ExecuteReader();

                    while (reader.Read())
                    {
                        var jobCycleRunId = reader.GetInt64(0);
                        var jobTechnologyId = reader.GetInt64(1);

                        operationToJobTechnologyMap.Add(jobCycleRunId, jobTechnologyId);
                    }
                }
            }
        }

        public override void OnUpgrade(HostUpgradeContext upgradeContext)
        {
            base.OnUpgrade(upgradeContext);

            if (needUpgrade)
            {
                // Set before the job loop, which calls GetName() for the fallback name.
                ResourceManager.DefaultLocalizer = upgradeContext.ServiceProvider.GetRequiredService<global::DORSANEX.Core.Localization.ILocalizationService>();

                // Заполняем свойства для всех производственных заданий
                foreach (var job in Query.All<Job>().ToArray())
                {
                    // Combines the facts gathered in OnSchemaReady for this job: its name, its
                    // stage and its planned duration.
                    var jobFacts = jobInfo[job.Id];
                    // Jobs without a ProductionJob name get the localized name of
                    // ProductionType.Undefined.
                    job.Name = jobFacts.Name ?? ProductionType.Undefined.GetName();

                    // A job that never had a JobTechnology row has no TechnologyStageId and keeps
                    // TechnologyStage unset.
                    if (jobFacts.TechnologyStageId.HasValue)
                    {
                        job.TechnologyStage = Query.SingleOrDefault<TechnologyStage>(jobFacts.TechnologyStageId);
                    }

                    // Example: a PlannedStart of 08:00 with a stored duration of 2 h 30 min gives
                    // a PlannedEnd of 10:30. If either value is null, PlannedEnd is not touched.
                    if (job.PlannedStart is not null && jobFacts.Duration is not null)
                    {
                        job.PlannedEnd = job.PlannedStart + jobFacts.Duration;
                    }
                }

                // Заполняем ссылку на производственное задание у производственной программы
                foreach (var association in Query.All<NCProgramTechnologyOperationProgramVersionAssociation>().ToArray())
                {
                    // Example: association 15 maps to JobTechnology 7, which maps to Job 3, so
                    // association.Job becomes Job 3.
                    var jobTechnologyId = programAssociationToJobTechnologyMap[association.Id];
                    var jobId = jobTechnologyToJobMap[jobTechnologyId];
                    association.Job = Query.Single<Job>(jobId);
                }

                // Cycle runs, and operation runs below, are re-linked the same way: through their
                // own map, then through jobTechnologyToJobMap.
                foreach (var cycleRun in Query.All<JobCycleRun>().ToArray())
                {
                    var jobTechnologyId = cycleToJobTechnologyMap[cycleRun.Id];
                    var jobId = jobTechnologyToJobMap[jobTechnologyId];
                    cycleRun.Job = Query.Single<Job>(jobId);
                }

                foreach (var operationRun in Query.All<JobOperationRun>().ToArray())
                {
                    var jobTechnologyId = operationToJobTechnologyMap[operationRun.Id];
                    var jobId = jobTechnologyToJobMap[jobTechnologyId];
                    operationRun.Job = Query.Single<Job>(jobId);
                }
            }
        }

        /// <summary>
        /// Короткая информация о производственном задании
        /// </summary>
        class JobShortInfo
        {
            /// <summary>
            /// Id производственного задания
            /// </summary>
            public long JobId { get; set; }

            /// <summary>
            /// Id объекта старой сущности JobTechnology
            /// </summary>
            public long? JobTechnologyObjectId { get; set; }

            /// <summary>
            /// Id этапа технологического процесса
            /// </summary>
            public long? TechnologyStageId { get; set; }

            /// <summary>
            /// Наименование
            /// </summary>
            public string Name { get; set; }

            /// <summary>
            /// Планируемая длительность
            /// </summary>
            public TimeSpan? Duration { get; set; }
        }
    }
}
