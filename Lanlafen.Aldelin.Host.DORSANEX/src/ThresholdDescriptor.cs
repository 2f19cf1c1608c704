/*
 * Describes an ordered reference-book entry for a threshold: its name, color, type, severity and
 * tolerant-value flag, plus an inner Guid. InnerGuid, Name, Color and Type are required members,
 * so every object initializer must set them, and InnerGuid can be set only there. A system-defined
 * entry reports itself as undeletable through ICanBeUndeletable.
 */
using System;
using Lanlafen.Orm;
using Lanlafen.Orm.Weaving;
using Lanlafen.Orm.Validation;
using Lanlafen.Aldelin.Host.Base; 

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    [HierarchyRoot]
    [EntityType]
    [Title("title_thresholdDescriptor")]
    public class ThresholdDescriptor : OrderedReferenceBook, ICanBeUndeletable
    {
        [Field, IgnoreInEdit, IgnoreInGrid]
        public required Guid InnerGuid
        {
            // Because of init, InnerGuid can be set only during object initialization and cannot
            // be changed afterwards.
            get { return GetFieldValue<Guid>(nameof(InnerGuid)); }
            init { SetFieldValue(nameof(InnerGuid), value); }
        }

        [Title("title_name"), Field(Nullable = false), NotNullOrEmptyConstraint]
        public required string Name
        {
            get { return GetFieldValue<string>(nameof(Name)); }
            set { SetFieldValue(nameof(Name), value); }
        }

        [Title("title_color"), Field(Nullable = false), NotNullOrEmptyConstraint]
        public required string Color
        {
            get { return GetFieldValue<string>(nameof(Color)); }
            set { SetFieldValue(nameof(Color), value); }
        }

        [Title("title_type"), Field()]
        public required ThresholdType Type
        {
            get { return GetFieldValue<ThresholdType>(nameof(Type)); }
            set { SetFieldValue(nameof(Type), value); }
        }

        [Title("title_tolerantValue"), Field(), NotNullConstraint]
        public bool TolerantValue
        {
            get { return GetFieldValue<bool>(nameof(TolerantValue)); }
            set { SetFieldValue(nameof(TolerantValue), value); }
        }

        /// <summary>
        /// Severity has a declared default of Undefined for entries where it is never set.
        /// </summary>
        [Title("title_severity"), Field(DefaultValue = ThresholdSeverity.Undefined)]
        public ThresholdSeverity Severity
        {
            get { return GetFieldValue<ThresholdSeverity>(nameof(Severity)); }
            set { SetFieldValue(nameof(Severity), value); }
        }

        [Field, NotNullConstraint]
        public bool SystemDefined
        {
            get { return GetFieldValue<bool>(nameof(SystemDefined)); }
            set { SetFieldValue(nameof(SystemDefined), value); }
        }

        public override string GetDisplayText() => Name;

        /// <summary>
        /// Undeletable simply mirrors SystemDefined, so changing SystemDefined changes whether the
        /// entry can be deleted straight away.
        /// </summary>
        public bool Undeletable => SystemDefined;

        public ThresholdDescriptor()
        {
            try
            {
                // Object initializers run after this constructor body, so the required members are
                // not yet assigned when Initialize runs.
                Initialize(typeof(ThresholdDescriptor));
            }
            catch (Exception ex)
            {
                InitializationError(typeof(ThresholdDescriptor), ex);
                throw;
            }
        }
    }
}
