/*
 * A named input field owned by a data-input technology operation. The constructor assigns the
 * owning operation, then calls Initialize, and rethrows after InitializationError on failure. The
 * unique index on operation and Name keeps field names distinct within one operation. Subclasses
 * such as TechnologyOperationInputFieldFromIndicator build on this constructor.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
	using Lanlafen.Orm;
	using Lanlafen.Orm.Weaving;
	using Lanlafen.Orm.Validation;
	using Lanlafen.Orm.Model;
	using System;
	
	
	
	[HierarchyRoot()]
	[Index("DataInputTechnologyOperation", "Name", Unique=true)]
	[EntityTypeAttribute()]
	public partial class TechnologyOperationInputField : Lanlafen.Aldelin.Host.DORSANEX.DORSANEXDomainObject
	{
		
		// Constructors
		
		public TechnologyOperationInputField(DataInputTechnologyOperation dataInputTechnologyOperation) : 
                base()
		{
			try {
				// Initializing associations
				this.DataInputTechnologyOperation = dataInputTechnologyOperation;;
				// The owner is assigned before Initialize, and the private setter below fixes it
				// for the field's lifetime.
				this.Initialize(typeof(TechnologyOperationInputField));
			}
			catch (Exception exception) {
				this.InitializationError(typeof(TechnologyOperationInputField), exception);
				throw;
			}
		}
		
		// Properties
		
		[Field()]
		public DataInputTechnologyOperation DataInputTechnologyOperation
		{
			get
			{
				return this.GetFieldValue<DataInputTechnologyOperation>("DataInputTechnologyOperation");
			}
			private set
			{
				this.SetFieldValue<DataInputTechnologyOperation>("DataInputTechnologyOperation", value);
			}
		}
		
		/// <summary>
		/// Name has no constraint attribute, so only the unique index limits it. Two fields of one
		/// operation cannot share a name.
		/// </summary>
		[Field()]
		public string Name
		{
			get
			{
				return this.GetFieldValue<string>("Name");
			}
			set
			{
				this.SetFieldValue<string>("Name", value);
			}
		}
	}
}
