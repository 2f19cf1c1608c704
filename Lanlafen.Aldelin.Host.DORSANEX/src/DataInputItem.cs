using System;
using System.Diagnostics.CodeAnalysis;
using Lanlafen.Orm;
using Lanlafen.Orm.Weaving;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// In8ut record related to the specific <see cref="DataInputJobTechnologyOperationRun.Field"/>.
    /// </summary>
    [HierarchyRoot]
    [EntityType]
    [Index(nameof(DataInputJobTechnologyOperationRun), nameof(Field), Unique = true)]
    public partial class DataInputItem : DORSANEXDomainObject
    {
        /// <summary>
        /// Input run, owner of this item.
        /// </summary>
        [Field]
        public DataInputJobTechnologyOperationRun DataInputJobTechnologyOperationRun { get; private set; }

        /// <summary>
        /// Reference to the input field itself.
        /// </summary>
        [Field]
        public TechnologyOperationInputField Field { get; private set; }

        /// <summary>
        /// Actual value of the field.
        /// </summary>
        [Field]
        public string Value { get; set; }

        /// <summary>
        /// Operator, who have changed the <see cref="Value"/>.
        /// </summary>
        [Field]
        [Association(OnTargetRemove = OnRemoveAction.Cascade)]
        public User Operator { get; set; }

        /// <summary>
        /// Time the value was last entered.
        /// </summary>
        [Field]
        public DateTimeOffset Timestamp { get; set; }

        /// <summary>
        /// The owning run and the field are fixed at construction. The unique index allows only one
        /// item per field in each run.
        /// </summary>
        public DataInputItem(TechnologyOperationInputField field, DataInputJobTechnologyOperationRun dataInputJobTechnologyOperationRun)
		{
			// Value, operator and timestamp stay unset until the operator enters data.
			Field = field;
			DataInputJobTechnologyOperationRun = dataInputJobTechnologyOperationRun;
		}
    }
}
