/*
 * Coordinates the versioned DorsanexUpgradeHandler steps across the ORM upgrade callbacks.
 * OnPrepare registers the handlers through reflection, and then, when the database records an
 * assembly version, prepares the eligible handlers and stores their type renamings. CanUpgradeFrom
 * sets the upgrade flag and selects the handlers whose version range covers the stored and current
 * versions. The hint, schema, action and upgrade callbacks forward only to those selected handlers
 * that report CanUpgrade, whereas OnComplete reaches all registered handlers. The static stage
 * sets and TypesRenamings are shared by every instance.
 */
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using DORSANEX.Core.Localization;
using Lanlafen.Orm;
using Lanlafen.Orm.Model.Stored;
using Lanlafen.Orm.Services;
using Lanlafen.Orm.Upgrade;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.Security;
using DorsanexUpgradeHandler = Lanlafen.Aldelin.Host.DORSANEX.DorsanexUpgradeHandler;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Drives the versioned DorsanexUpgradeHandler steps found in this assembly through each domain
    /// upgrade stage, and can rebuild tables whose rows exceed a size limit first.
    /// </summary>
    public class UpgradeHandler : Orm.Upgrade.UpgradeHandler
    {
        /// <summary>
        /// This service is built with the UpgradeContext that exists at construction time, and it
        /// contributes the extra-field hints in AddUpgradeHints.
        /// </summary>
        private readonly ExtraFieldsUpgradeService extraFieldsUpgradeService;

        /// <summary>
        /// This static switch is off by default, and OnBeforeExecuteActions reads it before any
        /// handler runs.
        /// </summary>
        public static bool RebuildTablesEnabled { get; set; } = false;

        /// <summary>
        /// The threshold is compared with max_record_size_in_bytes in the rebuild script. Tables
        /// whose largest in-row record exceeds this many bytes are rebuilt.
        /// </summary>
        public static int MaxRecordSizeToRebuildTables { get; set; } = 8060;
        /// <summary>
        /// Holds every handler that RegisterHandlers creates. OnComplete iterates all of them.
        /// </summary>
        private readonly List<HandlerInfo> handlers = new List<HandlerInfo>();
        /// <summary>
        /// Holds the subset that CanUpgradeFrom appends. Nothing in this class clears it.
        /// </summary>
        private readonly List<HandlerInfo> handlersToUpgrade = new List<HandlerInfo>();
        /// <summary>
        /// Holds the stages whose action sequence was not empty. It is static, so it accumulates
        /// across instances.
        /// </summary>
        private static readonly HashSet<UpgradeStage> updatingStorageSchema = new HashSet<UpgradeStage>();
        /// <summary>
        /// Holds the stages that reached OnStage after being recorded as updating.
        /// </summary>
        private static readonly HashSet<UpgradeStage> updatedStorageSchema = new HashSet<UpgradeStage>();

        /// <summary>
        /// Maps the old type's last name segment to the new Type. It stays null until
        /// SaveTypesRenamings runs.
        /// </summary>
        internal static Dictionary<string, Type> TypesRenamings { get; private set; }

        public UpgradeHandler()
        {
            extraFieldsUpgradeService = new ExtraFieldsUpgradeService(UpgradeContext);
        }

        #region Private

        /// <summary>
        /// Set in OnUpgrade and disposed in OnComplete, so the impersonation spans the steps in
        /// between.
        /// </summary>
        private ImpersonationContext impersonationContext;
        /// <summary>
        /// Set by CanUpgradeFrom. Until then, every gated callback returns without touching the
        /// handlers.
        /// </summary>
        private bool upgrade;
        /// <summary>
        /// Get the target version of the assembly 
        /// </summary>
        /// <param name="assembly">The assembly of version</param>
        /// <returns>The target version of the database</returns>
        private System.Version GetTargetModelVersion(System.Reflection.Assembly assembly)
        {
            // The target model version is simply the assembly's own version.
            var version = assembly.GetName().Version;
            return version;
        }

        /// <summary>
        /// Add a update handler
        /// </summary>
        /// <param name="handler">The handler</param>
        private void AddHandler(DorsanexUpgradeHandler handler)
        {
            if (handler == null)
                throw new ArgumentNullException();

            handlers.Add(new HandlerInfo(handler));
        }

        /// <summary>
        /// Creates every concrete DorsanexUpgradeHandler subclass in the assembly; each needs a
        /// parameterless constructor.
        /// </summary>
        private void RegisterHandlers(System.Reflection.Assembly assembly)
        {
            // The filter picks only concrete classes that derive from DorsanexUpgradeHandler.
            // Activator needs a parameterless constructor on each of them.
            var handlerTypes = assembly.GetTypes().Where(t => !t.IsAbstract && t.IsClass && typeof(DorsanexUpgradeHandler).IsAssignableFrom(t));
            foreach (var handlerType in handlerTypes)
            {
                var handler = (DorsanexUpgradeHandler)Activator.CreateInstance(handlerType);
                AddHandler(handler);
            }
        }

        private void RebuildTables()
        {
            var session = UpgradeContext.Session;
            // When the upgrade context has no session, the one demanded from the current scope is
            // used instead.
            if (session == null)
                session = Session.Demand();
            if (session == null)
                throw new Exception();
            
            using (var command = session.Services.Get<DirectSqlAccessor>().CreateCommand())
            {
                var dbName = UpgradeUtils.GetRealDatabaseName();
                // The batch reads DETAILED physical stats for the in-row allocation units of the
                // named database. It rebuilds each table whose largest record exceeds the
                // threshold, largest first, issuing a dbo-schema ALTER TABLE REBUILD through
                // sp_executeSQL. It then selects the tables still over the limit.
                command.CommandText = "\n" +
                                      "declare @dbID int;\n" +
                                      "declare @maxRecordSize int;\n\n" +
                                      "set @dbId = DB_ID(@dbName);\n" +
                                      "set @maxRecordSize = @maxRecordSizeValue;\n\n" +
                                      "DECLARE @TName nvarchar(max);\n\n" +
                                      "DECLARE CurName CURSOR FAST_FORWARD READ_ONLY\n" +
                                      "FOR\n" +
                                      "SELECT OBJECT_NAME(object_id, @dbId) as TName FROM sys.dm_db_index_physical_stats (@dbId, null, NULL, NULL , 'DETAILED')\n" +
                                      "where alloc_unit_type_desc ='IN_ROW_DATA'\n" +
                                      "and max_record_size_in_bytes > @maxRecordSize\n" +
                                      "order by max_record_size_in_bytes desc\n\n" +
                                      "OPEN CurName\n\n" +
                                      "FETCH NEXT FROM CurName INTO @TName\n\n" +
                                      "declare @sql nvarchar(max);\n\n" +
                                      "WHILE @@FETCH_STATUS = 0\n" +
                                      "\tBEGIN\n" +
                                      "\t\tset @sql = 'ALTER TABLE [dbo].[' + @TName + '] REBUILD;'\n" +
                                      "\t\tEXEC sp_executeSQL @sql;\n\n" +
                                      "\t\tFETCH NEXT FROM CurName INTO @TName\n" +
                                      "\tEND\n" +
                                      "CLOSE CurName\n\n" +
                                      "DEALLOCATE CurName\n" +
                                      "SELECT OBJECT_NAME(object_id, @dbId) as TName, max_record_size_in_bytes FROM sys.dm_db_index_physical_stats (@dbId, null, NULL, NULL , 'DETAILED')\n" +
                                      "where alloc_unit_type_desc ='IN_ROW_DATA'\n" +
                                      "and max_record_size_in_bytes > @maxRecordSize\n" +
                                      "order by max_record_size_in_bytes desc\n";

                var dbNameParameter = command.CreateParameter();
                dbNameParameter.ParameterName = "@dbName";
                // A null database name is sent as DBNull, because an ADO.NET parameter whose Value
                // is null is not sent at all.
                dbNameParameter.Value = (object)dbName ?? DBNull.Value;
                command.Parameters.Add(dbNameParameter);

                var maxRecordSizeParameter = command.CreateParameter();
                maxRecordSizeParameter.ParameterName = "@maxRecordSizeValue";
                maxRecordSizeParameter.Value = MaxRecordSizeToRebuildTables;
                command.Parameters.Add(maxRecordSizeParameter);

                // ExecuteNonQuery runs the whole batch, and the rows of the final SELECT are not
                // read.
                command.ExecuteNonQuery();
            }
        }
        #endregion

        public override void OnPrepare()
        {
            var configuration = UpgradeContext.Demand().Configuration;
            // Validate mode and Recreate mode return before RegisterHandlers runs. In that case
            // CanUpgradeFrom later finds no handlers and selects none.
            if (configuration.UpgradeMode == DomainUpgradeMode.Validate)
                return;
            
            if (UpgradeContext.UpgradeMode == DomainUpgradeMode.Recreate) return;

            
            var assembly = GetType().Assembly;
            RegisterHandlers(assembly);
            var previousVersion = UpgradeUtils.GetDatabaseAssemblyVersion(assembly.GetName().Name);

            // With no stored version, nothing is prepared, but the handlers stay registered for
            // CanUpgradeFrom.
            if (previousVersion == null)
                return;
                        
            var hs = GetHandlersAllowedToUpgrade(previousVersion).Where(handler => handler.SupportsOnPrepare).ToArray();;
            if (hs.Length == 0) 
                return;
            foreach (var handler in hs)
                handler.OnPrepare();
            // Renamings are gathered only from the handlers that ran OnPrepare here.
            SaveTypesRenamings(hs);
        }

        private static void SaveTypesRenamings(HandlerInfo[] handlers)
        {
            var hints = new HashSet<UpgradeHint>();
            foreach (var handler in handlers)
                handler.AddUpgradeHints(hints);
            // The key is the last dot segment of the old type name; for example, "A.B.Order" maps
            // under "Order". Two hints whose old names end in the same segment make ToDictionary
            // throw.
            TypesRenamings = hints.OfType<RenameTypeHint>().ToDictionary(x => x.OldType.Split('.').Last(), x => x.NewType);
        }

        private IEnumerable<HandlerInfo> GetHandlersAllowedToUpgrade(string oldVersionString)
        {
            // A null version is treated as "0.0". A string that does not parse yields no handlers.
            var previousVersionParsed = System.Version.TryParse(oldVersionString ?? "0.0", out var oldVersion);
            if (!previousVersionParsed)
                return Array.Empty<HandlerInfo>();

            var assembly = GetType().Assembly;
            var currentVersion = GetTargetModelVersion(assembly);
            return handlers.Where(x => x.CanUpgradeFrom(oldVersion, currentVersion));
        }

        // Scale and precision change support. WARNING! Possible data loss!
        private void HandleDecimalFieldsScalePrecisionChanges(ISet<UpgradeHint> hints)
        {
            // Work around HINTS
            var extracted = UpgradeContext.ExtractedDomainModel;
            if (extracted != null)
            {
                // Collects, from the stored model, each decimal field as a pair of its type's
                // underlying name and its mapping name.
                var oldModelDecimalFields = extracted.Types.SelectMany(x => x.Fields.Where(f => f.ValueType == typeof(decimal).FullName),  (x, f) => new { type = x.UnderlyingType, field = f.MappingName }).ToArray();

                foreach (var pair in oldModelDecimalFields)
                {
                    // A ChangeFieldTypeHint is added only where no hint already exists for that
                    // type and field. A type name that Type.GetType cannot resolve is skipped.
                    if (!hints.Any(x => x is ChangeFieldTypeHint currentHint
                                        && currentHint.Type.FullName == pair.type
                                        && currentHint.FieldName == pair.field)) {
                        
                        var fieldType = Type.GetType(pair.type);
                        if (fieldType != null) {
                            hints.Add(new ChangeFieldTypeHint(fieldType, pair.field));
                        }
                    }
                }
            }
        }
        public override bool CanUpgradeFrom(string oldVersionString)
        {
            var assembly = GetType().Assembly;
            // The flag is set before parsing, so even an unparsable version enables the gated
            // callbacks, with no handlers selected.
            upgrade = true;
            var previousVersionParsed = System.Version.TryParse(oldVersionString ?? "0.0", out var oldVersion);
            if (!previousVersionParsed)
                return true;
            
            var currentVersion = GetTargetModelVersion(assembly);
            var canUpgrade = false;
            // Each handler whose range covers old to current is appended, and nothing removes
            // duplicates if this method runs again.
            foreach (var handler in handlers)
            {
                if (handler.CanUpgradeFrom(oldVersion, currentVersion))
                {
                    canUpgrade = true;
                    handlersToUpgrade.Add(handler);
                }
            }

            return (string.IsNullOrEmpty(oldVersionString) || oldVersion == currentVersion) || canUpgrade;
        }

        protected override void AddUpgradeHints(ISet<UpgradeHint> hints)
        {
            if (!upgrade) return;
            foreach (var handler in handlersToUpgrade)
            {
                if (handler.CanUpgrade)
                    handler.AddUpgradeHints(hints);
            }

            // The extra-field hints and decimal hints are added even when no handler was selected.
            extraFieldsUpgradeService.AddExtraFieldsUpgradeHints(hints);
            HandleDecimalFieldsScalePrecisionChanges(hints);
        }

        public override void OnSchemaReady()
        {
            base.OnSchemaReady();
            if (!upgrade) return;
            foreach (var handler in handlersToUpgrade)
            {
                if (handler.CanUpgrade)
                    handler.OnSchemaReady(UpgradeContext);
            }
        }

        /// <summary>
        /// The selected handlers see the hint set both before and after the base auto hints are
        /// added. This lets them prepare for those hints or adjust them.
        /// </summary>
        protected override void AddAutoHints(ISet<UpgradeHint> hints)
        {
            if (upgrade)
            {
                foreach (var handler in handlersToUpgrade)
                {
                    if (handler.CanUpgrade)
                        handler.BeforeAddAutoHints(hints);
                }
            }

            base.AddAutoHints(hints);

            if (upgrade)
            {
                foreach (var handler in handlersToUpgrade)
                {
                    if (handler.CanUpgrade)
                        handler.AfterAddAutoHints(hints);
                }
            }
        }

        public override void OnBeforeExecuteActions(UpgradeActionSequence actions)
        {
            if (!upgrade) return;
         
            // Tables are rebuilt only when the switch is on, there are actions to run and the
            // configured mode is not Recreate. The rebuild runs before the handlers see the
            // actions.
            if (RebuildTablesEnabled && actions.Any() && UpgradeContext.Configuration.UpgradeMode != DomainUpgradeMode.Recreate)
                RebuildTables();
            
            foreach (var handler in handlersToUpgrade)
            {
                if (handler.CanUpgrade)
                    handler.OnBeforeExecuteActions(actions);
            }

            // Records the current stage as one whose storage schema is being changed.
            if (actions.Count > 0)
            {
                var stage = UpgradeContext.Stage;
                if (!updatingStorageSchema.Contains(stage))
                    updatingStorageSchema.Add(stage);
            }
        }

        public override void OnStage() {
            var stage = this.UpgradeContext.Stage;
            // A stage counts as updated only when it was recorded in OnBeforeExecuteActions first.
            if (updatingStorageSchema.Contains(stage) && updatedStorageSchema.Contains(stage)==false)
                updatedStorageSchema.Add(stage);

            base.OnStage();
        }

        public override void OnUpgrade()
        {
            var context = HostUpgradeScope.CurrentUpgradeContext;
            
            var serviceProvider = HostUpgradeScope.CurrentUpgradeContext.ServiceProvider;
            // Makes sure the system user exists and impersonates it in the current session. This
            // context stays open until OnComplete.
            var currentUser = serviceProvider.GetRequiredService<ISecurityService>().EnsureSystemUserExist();
            impersonationContext = Session.Demand().Impersonate(currentUser).Context;
            // Replaces the global default localizer with the one from the service provider.
            ResourceManager.DefaultLocalizer = serviceProvider.GetRequiredService<ILocalizationService> ();
            
            var logFactory = context.ServiceProvider.GetRequiredService<ILogger<UpgradeHandler>>();
            
            logFactory.LogInformation("Starting OnUpgrade, total handlers to apply: {totalUpgradeHandlers}", handlersToUpgrade.Count);
            // The start and end messages are logged for every selected handler, including those
            // whose CanUpgrade is false and which therefore do nothing.
            foreach (var handler in handlersToUpgrade)
            {
                logFactory.LogInformation("Applying upgrade handler {upgradeHandlerName} start", handler.Name);
                if (handler.CanUpgrade)
                    handler.OnUpgrade(context);
                logFactory.LogInformation("Applying upgrade handler {upgradeHandlerName} end", handler.Name);

            }
        }

        public override void OnComplete(Domain domain)
        {

            base.OnComplete(domain);
            
            // Unlike the other callbacks, this reaches every registered handler, whether or not it
            // was selected.
            foreach (var handler in handlers)
                handler.OnComplete(domain);

            // The null-conditional covers runs in which OnUpgrade never set the impersonation.
            impersonationContext?.Dispose();
        }

    }
}
