/*
 * Records which control program version a job uses for a given NC-program operation. The
 * constructor assigns job, operation and version, then calls Initialize, and rethrows after
 * InitializationError on failure. The unique index on Job and Operation allows one chosen version
 * per job and operation. Unlike the equipment association, there is no stage check here and every
 * field has a public setter.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
	using Lanlafen.Orm;
	using Lanlafen.Orm.Weaving;
	using Lanlafen.Orm.Validation;
	using Lanlafen.Orm.Model;
	using System;
	
	
	
	[HierarchyRoot()]
	[Index("Job", "Operation", Unique=true)]
	[EntityTypeAttribute()]
	public partial class NCProgramTechnologyOperationProgramVersionAssociation : DORSANEXDomainObject
	{
		
		// Constructors
		
		public NCProgramTechnologyOperationProgramVersionAssociation(Job job, NCProgramTechnologyOperation ncOperation, VersionOfControlProgram programVersion) : 
                base()
		{
			try {
				// Initializing associations
				this.Job = job;
				// No validation runs before these assignments, so nothing here ties the version to
				// the operation's equipment links.
				this.Operation = ncOperation;
				this.ProgramVersion = programVersion;;
				this.Initialize(typeof(NCProgramTechnologyOperationProgramVersionAssociation));
			}
			catch (Exception exception) {
				this.InitializationError(typeof(NCProgramTechnologyOperationProgramVersionAssociation), exception);
				throw;
			}
		}
		
		// Properties
		
		[Field(Nullable=false, NullableOnUpgrade=true)]
		[NotNullConstraint()]
		public Job Job
		{
			get
			{
				return this.GetFieldValue<Job>("Job");
			}
			set
			{
				this.SetFieldValue<Job>("Job", value);
			}
		}
		
		/// <summary>
		/// All three fields are declared Nullable=false with NullableOnUpgrade=true and also carry
		/// NotNullConstraint, so each must hold a value.
		/// </summary>
		[Field(Nullable=false, NullableOnUpgrade=true)]
		[NotNullConstraint()]
		public NCProgramTechnologyOperation Operation
		{
			get
			{
				return this.GetFieldValue<NCProgramTechnologyOperation>("Operation");
			}
			set
			{
				this.SetFieldValue<NCProgramTechnologyOperation>("Operation", value);
			}
		}
		
		/// <summary>
		/// This can be reassigned later without touching Job or Operation, which keeps the unique
		/// Job–Operation pair unchanged.
		/// </summary>
		[Field(Nullable=false, NullableOnUpgrade=true)]
		[NotNullConstraint()]
		public VersionOfControlProgram ProgramVersion
		{
			get
			{
				return this.GetFieldValue<VersionOfControlProgram>("ProgramVersion");
			}
			set
			{
				this.SetFieldValue<VersionOfControlProgram>("ProgramVersion", value);
			}
		}
	}
}
