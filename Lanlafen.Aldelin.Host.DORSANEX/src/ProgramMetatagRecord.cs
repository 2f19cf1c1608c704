using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Orm;
using Lanlafen.Orm.Validation;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
	/// <summary>
	/// Запись метатега NC программы.
	/// </summary>
	[HierarchyRoot]
	public class ProgramMetatagRecord : DORSANEXDomainObject
	{
		/// <summary>
		/// Запись загрузки.
		/// </summary>
		[Field]
		[NotNullConstraint]
		[Association(OnTargetRemove = OnRemoveAction.Clear)]
		public DownloadProgramRecord Record
		{
			// The not-null constraint is checked on validation, yet deleting the download record
			// clears this reference, so deleting a download record that still has metatags fails
			// validation unless the metatags are removed first.
			get { return GetFieldValue<DownloadProgramRecord>(nameof(Record)); }
			private set { SetFieldValue(nameof(Record), value); }
		}

		/// <summary>
		/// Service key
		/// </summary>
		[Field]
		public string Code
		{
			get { return GetFieldValue<string>(nameof(Code)); }
			set { SetFieldValue(nameof(Code), value); }
		}

		/// <summary>
		/// Service value
		/// </summary>
		[Field]
		public string Value
		{
			get { return GetFieldValue<string>(nameof(Value)); }
			set { SetFieldValue(nameof(Value), value); }
		}

		/// <summary>
		/// The behaviour
		/// </summary>
		[Field]
		public MetatagBehaviour Behaviour
		{
			get { return GetFieldValue<MetatagBehaviour>(nameof(Behaviour)); }
			set { SetFieldValue(nameof(Behaviour), value); }
		}


		/// <summary>
		/// The owning download record is fixed here because its setter is private.
		/// </summary>
		public ProgramMetatagRecord(string code, string value, MetatagBehaviour behaviour, DownloadProgramRecord record)
		{
			Code = code;
			Value = value;
			Record = record;
			Behaviour = behaviour;
		}

		/// <summary>
		/// Used by the ORM and the pipeline's entity factory, so none of the constructor values are set.
		/// </summary>
		private ProgramMetatagRecord(Session session)
			: base(session)
		{
		}
	}
}
