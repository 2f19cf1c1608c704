/*
 * Describes a named indicator that reads one state of an owner's event storage for a device, with
 * storage limits and an optional value range. The name is stored per culture in
 * IndicatorLocalization rows, and the Name property reads and writes the row for whatever culture
 * is active. The constructor fills in a name for every supported culture, while Update overwrites
 * only the cultures for which a name was given.
 */
using System;
using System.Linq;
using DORSANEX.Core.Localization;
using DORSANEX.Core.Settings;
using Lanlafen.Orm;
using Lanlafen.Orm.Validation;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.DORSANEX.Host.Localization;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    [HierarchyRoot]
    public class Indicator : DORSANEXDomainObject, IDPALocalizable<IndicatorLocalization>
    {
        /// <summary>
        /// A device cannot be removed while an indicator still refers to it; removing the owner
        /// removes its indicators (the owner's Indicators set states it, with Cascade).
        /// </summary>
        [Field, NotNullConstraint, Association(OnTargetRemove = OnRemoveAction.Deny)]
        public ISettingEventStorageBase Owner { get; protected set; }

        /// <summary>
        /// Reads and writes Localizations.Current, so which row is changed depends on the culture
        /// scope in force at the time.
        /// </summary>
        [LocalizableField, NotNullOrEmptyConstraint]
        public string Name
        {
            get => Localizations.Current.Name;
            set => Localizations.Current.Name = value;
        }

        [Field]
        public string StateName { get; private set; }

        [Field]
        public string StateField { get; private set; }

        [Field, NotNullConstraint, Association(OnTargetRemove = OnRemoveAction.Deny)]
        public Device Device { get; protected set; }

        [Field]
        public long? FileStoreDaysLimit { get; protected set; }

        [Field]
        public int MemoryStoreCountLimit { get; protected set; }

        [Field, Association(OnTargetRemove = OnRemoveAction.Cascade)]
        public ValueRange ValueRange { get; set; }

        [Field]
        public DORSANEXLocalizationSet<IndicatorLocalization> Localizations { get; private set; }


        /// <summary>
        /// A culture with no supplied name keeps its old name rather than being cleared. Owner
        /// cannot be changed here, and ValueRange is always replaced, so passing null removes it.
        /// </summary>
        public void Update(LanguageValuesModel names, string stateName, string stateField, Device device, int memoryStoreCountLimit, long? fileStoreDaysLimit, ValueRange valueRange)
        {
            foreach (var supportedCulture in LocalizationManager.SupportedCultures)
            {
                if (names.TryGetLocalizedValue(supportedCulture, out var localizedValue))
                {
                    // The scope makes the Name setter write to this culture's localization row
                    // instead of the active one.
                    using (new LocalizationScope(supportedCulture))
                    {
                        Name = localizedValue;
                    }
                }
            }

            StateName = stateName;
            StateField = stateField;
            Device = device;
            MemoryStoreCountLimit = memoryStoreCountLimit;
            FileStoreDaysLimit = fileStoreDaysLimit;
            ValueRange = valueRange;
        }

        /// <summary>
        /// Every supported culture gets a name, found in this order: the culture's own value, the
        /// current culture's, the system culture's, then the first non-empty one. For example, if
        /// en and de are supported and only de is given, en receives the de text when no current or
        /// system culture value exists. ValueRange is left unset here.
        /// </summary>
        public Indicator(ISettingEventStorageBase owner, LanguageValuesModel names, string stateName, string stateField,
            Device device, int memoryStoreCountLimit, long? fileStoreDaysLimit)
        {
            Owner = owner;
            StateName = stateName;
            StateField = stateField;
            Device = device;
            MemoryStoreCountLimit = memoryStoreCountLimit;
            FileStoreDaysLimit = fileStoreDaysLimit;

            // When no non-empty name exists, the constructor throws before anything is localized.
            var firstName = names.GetLocalizedNameModels().FirstOrDefault(c => !string.IsNullOrEmpty(c.Value))?.Value;

            if (firstName is null)
            {
                throw new InvalidOperationException(ResourceManager.GetString("localizedNamesCollectionIsEmpty"));
            }

            foreach (var supportedCulture in LocalizationManager.SupportedCultures)
            {
                if (names.TryGetLocalizedValue(supportedCulture, out var value) == false &&
                    names.TryGetLocalizedValue(LocalizationManager.CurrentCulture, out value) == false &&
                    names.TryGetLocalizedValue(LocalizationManager.SystemCulture, out value) == false)
                {
                    value = firstName;
                }

                using (new LocalizationScope(supportedCulture))
                {
                    Name = value;
                }
            }
        }

        protected Indicator()
        {
        }

        /// <summary>
        /// Used by the ORM when it loads an existing row.
        /// </summary>
        protected Indicator(Session session, EntityState state)
            : base(session, state)
        {
        }

        protected Indicator(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }
    }
}
