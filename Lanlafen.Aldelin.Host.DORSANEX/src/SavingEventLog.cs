/*
 * Holds, for one driver, driver state and entity, the field names of an event type that are to be
 * checked. Each constructor fills the identity properties and then builds ChekingFields from
 * EventManagerHelper.GetFields for the event type. For ExceptionMessageReceived it takes every
 * allowed field. Otherwise it keeps only the allowed names that also appear in the supplied
 * storage or set; the shortest constructor supplies neither and gives an empty set. Update later
 * rebuilds ChekingFields from every SettingEventStorage row in the database with the same state
 * identifier, entity name and driver identifier.
 */
using System.Collections.Generic;
using System.Linq;
using Lanlafen.DORSANEX.EventManager;
using Lanlafen.Orm;

namespace  Lanlafen.Aldelin.Host.DORSANEX
{
    public class SavingEventLog
    {
        public string DriverName { get; set; }
        public System.Guid DriverIdentifier { get; set; }
        public System.Guid DriverStateIdentifier { get; set; }
        public string EntityName { get; set; }
        public HashSet<string> ChekingFields { get; set; }
        public EventInfoType EventInfoType { get; set; }

        public SavingEventLog(SettingEventStorage settingEventStorage)
        {
            DriverName = settingEventStorage.Owner.DriverName;
            DriverIdentifier = settingEventStorage.Owner.DriverIdentifier;
            DriverStateIdentifier = settingEventStorage.DriverStateIdentifier;
            EntityName = settingEventStorage.EntityName;
            // Unlike the next constructor, this one derives the event type from the storage's own
            // EntityName instead of taking it from the caller.
            EventInfoType = EventLogHelper.GetEventInfoTypeByEventTypeName(settingEventStorage.EntityName);

            var allowedFieldNames = EventManagerHelper.GetFields(EventInfoType);

            HashSet<string> checkingFields;

            if (EventInfoType == EventInfoType.ExceptionMessageReceived)
            {
                ChekingFields = allowedFieldNames;
            }
            else
            {
                // Keeps the non-null EntityFieldName values that match an allowed name exactly and
                // case-sensitively; duplicates collapse in the set. Example: allowed {A, B} and
                // storage fields A, A, C, null give {A}.
                checkingFields = settingEventStorage.SettingsValueStorages
                    .Where(svs => svs.EntityFieldName != null && allowedFieldNames.Any(afn => afn.Equals(svs.EntityFieldName)))
                    .Select(svs => svs.EntityFieldName).ToHashSet();

                ChekingFields = checkingFields;
            }
        }

        /// <summary>
        /// Filters the same way as the constructor above, but the event type and entity name come
        /// from the caller, so the storage's EntityName is not used.
        /// </summary>
        public SavingEventLog(SettingEventStorage settingEventStorage, EventInfoType eventInfoType, string entityName)
        {
            DriverName = settingEventStorage.Owner.DriverName;
            DriverIdentifier = settingEventStorage.Owner.DriverIdentifier;
            DriverStateIdentifier = settingEventStorage.DriverStateIdentifier;
            EntityName = entityName;
            EventInfoType = eventInfoType;

            var allowedFieldNames = EventManagerHelper.GetFields(EventInfoType);

            HashSet<string> checkingFields;

            if (EventInfoType == EventInfoType.ExceptionMessageReceived)
            {
                ChekingFields = allowedFieldNames;
            }
            else
            {
                checkingFields = settingEventStorage.SettingsValueStorages
                    .Where(svs => svs.EntityFieldName != null && allowedFieldNames.Any(afn => afn.Equals(svs.EntityFieldName)))
                    .Select(svs => svs.EntityFieldName).ToHashSet();

                ChekingFields = checkingFields;
            }
        }

        public SavingEventLog(string driverName, string entityName, System.Guid driverStateIdentifier, System.Guid driverIdentifier, 
            EventInfoType eventInfoType, HashSet<string> checkingFields)
        {
            DriverName = driverName;
            DriverIdentifier = driverIdentifier;
            DriverStateIdentifier = driverStateIdentifier;
            EntityName = entityName;
            EventInfoType = eventInfoType;
            // Starts empty and is replaced by the allowed set for ExceptionMessageReceived.
            // Otherwise each supplied name is added only if it is an allowed field, so other names
            // are dropped without any error.
            ChekingFields = new HashSet<string>();

            var allowedFieldNames = EventManagerHelper.GetFields(EventInfoType);

            if (EventInfoType == EventInfoType.ExceptionMessageReceived)
            {
                ChekingFields = allowedFieldNames;
            }
            else
            {
                // For non-exception events the supplied checkingFields must not be null, because a
                // foreach over null throws.
                foreach (var checkingField in checkingFields)
                {
                    if (allowedFieldNames.Any(afn => afn.Equals(checkingField)))
                    {
                        ChekingFields.Add(checkingField);
                    }
                }
            }
        }

        /// <summary>
        /// With no storage and no field set, non-exception events start with no fields to check;
        /// Update can fill them later.
        /// </summary>
        public SavingEventLog(string driverName, string entityName, System.Guid driverStateIdentifier, System.Guid driverIdentifier, EventInfoType eventInfoType)
        {
            DriverName = driverName;
            DriverIdentifier = driverIdentifier;
            DriverStateIdentifier = driverStateIdentifier;
            EntityName = entityName;
            EventInfoType = eventInfoType;

            var allowedFieldNames = EventManagerHelper.GetFields(EventInfoType);
            
            if ( EventInfoType == EventInfoType.ExceptionMessageReceived)
            {
                ChekingFields = allowedFieldNames;
            }
            else
            {
                ChekingFields = new HashSet<string>();
            }
        }

        public void Update()
        {
            // The query is deferred. It runs only when the foreach below enumerates it, which is
            // after the early return for exception events.
            var SettingEventStorages = Query.All<SettingEventStorage>()
                .Where(ses => ses.DriverStateIdentifier == DriverStateIdentifier && ses.EntityName == EntityName && ses.Owner.DriverIdentifier == DriverIdentifier);

            // ChekingFields is replaced, not merged, so fields set by a constructor or an earlier
            // call are discarded before the rebuild.
            ChekingFields = new HashSet<string>();

            var allowedFieldNames = EventManagerHelper.GetFields(EventInfoType);

            // Exception events skip the database rows entirely and take every allowed field.
            if (EventInfoType == EventInfoType.ExceptionMessageReceived)
            {
                ChekingFields = allowedFieldNames;
                return;
            }

            // The result is the union over all matching storages and stays empty when no rows
            // match. Example: storage 1 has A and C, storage 2 has B, and allowed {A, B} gives {A,
            // B}.
            foreach (var settingEventStorage in SettingEventStorages)
            {
                var currentSettingEventStorageChekingSettingsValues = settingEventStorage.SettingsValueStorages
                                                                    .Where(ses => ses.EntityFieldName != null);

                foreach (var settingsValueStorage in currentSettingEventStorageChekingSettingsValues)
                {
                    if (allowedFieldNames.Any(afn => afn.Equals(settingsValueStorage.EntityFieldName)))
                    {
                        ChekingFields.Add(settingsValueStorage.EntityFieldName);
                    }
                }
            }
        }
    }
}
