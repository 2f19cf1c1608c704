/*
 * Links an NC-program technology operation to one piece of stage equipment and, optionally, to a
 * control program version. The constructor first checks that the operation and the equipment share
 * a stage. It then assigns the three associations and calls Initialize. Any failure goes to
 * InitializationError and is rethrown. The unique index on Operation and TechnologyStageEquipment
 * allows at most one link per operation–equipment pair. The link's read-only state follows its
 * operation.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
	using Lanlafen.Orm;
	using Lanlafen.Orm.Weaving;
	using Lanlafen.Orm.Validation;
	using Lanlafen.Orm.Model;
	using System;
	using Lanlafen.Aldelin.Host.Base;
	using System.IO;
	
	
	
	[HierarchyRoot()]
	[Index("Operation", "TechnologyStageEquipment", Unique=true)]
	[TitleAttribute("title_ncProgramEquipmentTechnologyOperationAssociation")]
	[EntityTypeAttribute()]
	public partial class NCProgramEquipmentTechnologyOperationAssociation : DORSANEXDomainObject, ICanBeReadOnly
	{
		
		// Constructors
		
		public NCProgramEquipmentTechnologyOperationAssociation(NCProgramTechnologyOperation operation, TechnologyStageEquipment technologyStageEquipment, VersionOfControlProgram versionOfControlProgram) : 
                base()
		{
			try {
				// Validating Operation
				if ((operation.Stage != technologyStageEquipment.Stage)) 
				{
					// Thrown without a message when the operation's Stage differs from the
					// equipment's Stage. A null operation or equipment fails one line earlier with
					// a NullReferenceException, which the catch below also reports.
					throw new InvalidDataException();
				}
				// Initializing associations
				this.TechnologyStageEquipment = technologyStageEquipment;
				this.VersionOfControlProgram = versionOfControlProgram;
				this.Operation = operation;;
				this.Initialize(typeof(NCProgramEquipmentTechnologyOperationAssociation));
			}
			catch (Exception exception) {
				this.InitializationError(typeof(NCProgramEquipmentTechnologyOperationAssociation), exception);
				// A bare throw rethrows the original exception with its stack trace intact after
				// InitializationError has seen it.
				throw;
			}
		}
		
		// Properties
		
		public bool IsReadOnly
		{
			get
			{
				// Read-only state is taken from the linked operation, so this link cannot be
				// read-only on its own.
				return this.Operation.IsReadOnly;
			}
		}
		
		/// <summary>
		/// Required and privately set, so only the constructor chooses it after the stage check has
		/// passed.
		/// </summary>
		[Field()]
		[TitleAttribute("title_equipment")]
		[NotNullConstraint()]
		[Association(OnTargetRemove=OnRemoveAction.Clear)]
		public TechnologyStageEquipment TechnologyStageEquipment
		{
			get
			{
				return this.GetFieldValue<TechnologyStageEquipment>("TechnologyStageEquipment");
			}
			private set
			{
				this.SetFieldValue<TechnologyStageEquipment>("TechnologyStageEquipment", value);
			}
		}
		
		/// <summary>
		/// The only optional link. It has a public setter, so the program version can be swapped
		/// without rebuilding the association, and it is marked Cascade on target removal.
		/// </summary>
		[Field()]
		[TitleAttribute("title_program")]
		[Association(OnTargetRemove=OnRemoveAction.Cascade)]
		public VersionOfControlProgram VersionOfControlProgram
		{
			get
			{
				return this.GetFieldValue<VersionOfControlProgram>("VersionOfControlProgram");
			}
			set
			{
				this.SetFieldValue<VersionOfControlProgram>("VersionOfControlProgram", value);
			}
		}
		
		/// <summary>
		/// Required and private like the equipment link. Its name matches the PairTo of
		/// NCProgramTechnologyOperation.EquipmentPrograms.
		/// </summary>
		[Field()]
		[TitleAttribute("title_operation")]
		[NotNullConstraint()]
		[Association(OnTargetRemove=OnRemoveAction.Clear)]
		public NCProgramTechnologyOperation Operation
		{
			get
			{
				return this.GetFieldValue<NCProgramTechnologyOperation>("Operation");
			}
			private set
			{
				this.SetFieldValue<NCProgramTechnologyOperation>("Operation", value);
			}
		}
	}
}
