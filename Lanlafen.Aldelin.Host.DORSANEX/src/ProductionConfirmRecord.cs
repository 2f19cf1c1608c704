/*
 * Stores one production confirmation from a machine channel as a persistent journal record: which
 * equipment and channel reported it, when, the machined-part count, the cutting time, and the
 * accepted, unknown and rejected quantities under a release counting type. Every property reads
 * and writes its value through the base class field store, keyed by the property's own name via
 * nameof. The public constructor fills in the reported values, while the program link and the
 * normalized duration are assigned later through their public setters.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using DORSANEX.Core.ImportExport;
using Newtonsoft.Json;
using Swashbuckle.AspNetCore.Annotations;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Each index starts with the counting type and equipment or with the timestamp and carries the
    /// quantity columns as included fields, so lookups by type, equipment and time, or by time
    /// alone, can read the quantities from the index itself; the third index pairs the channel with
    /// the linked program record.
    /// </summary>
    [HierarchyRoot]
	[Title("title_productionConfirmRecord")]
	[Index("ReleaseCountingType", "Equipment", "TimeStamp", IncludedFields = new string[] { nameof(AcceptedQuantity), nameof(UnknownQuantity), nameof(RejectedQuantity) })]
	[Index("TimeStamp", IncludedFields = new string[] { nameof(ReleaseCountingType), nameof(Equipment), nameof(AcceptedQuantity), nameof(UnknownQuantity), nameof(RejectedQuantity) })]
	[Index("ReleaseCountingType", "Equipment", "Number", IncludedFields = new string[] { nameof(ProgramRecord) })]
	public sealed class ProductionConfirmRecord : JournalBase
	{

		/// <summary>
		/// Станок.
		/// </summary>
		[Field]
		[Title("title_equipment")]
		[Association(OnOwnerRemove = OnRemoveAction.Clear, OnTargetRemove = OnRemoveAction.Clear)]
		public Equipment Equipment
		{
			// Removing this record leaves the equipment, and deleting the equipment clears this
			// reference, so records may outlive their equipment with a null Equipment.
			get { return GetFieldValue<Equipment>(nameof(Equipment)); }
			set { SetFieldValue(nameof(Equipment), value); }
		}

		/// <summary>
		/// Канал.
		/// </summary>
		[Field]
		[Title("title_channel")]
		public int Number
		{
			// Together with the counting type and equipment, the channel number forms the key of
			// the third index, which also carries the linked program record.
			get { return GetFieldValue<int>(nameof(Number)); }
			set { SetFieldValue(nameof(Number), value); }
		}

		/// <summary>
		/// Время.
		/// </summary>
		[Field]
		[Title("title_timeStamp")]
		public DateTimeOffset TimeStamp
		{
			get { return GetFieldValue<DateTimeOffset>(nameof(TimeStamp)); }
			set { SetFieldValue(nameof(TimeStamp), value); }
		}

		/// <summary>
		/// Общее количество обработанных деталей на станке(с начала включения контроллера).
		/// </summary>
		[Field]
		[Title("title_totalNumberOfMachinedParts")]
		public int TotalNumberOfMachinedParts
		{
			get { return GetFieldValue<int>(nameof(TotalNumberOfMachinedParts)); }
			set { SetFieldValue(nameof(TotalNumberOfMachinedParts), value); }
		}

		/// <summary>
		/// Время резания.
		/// </summary>
		[Field]
		[Title("title_cuttingTime")]
		public TimeSpan CuttingTime
		{
			get { return GetFieldValue<TimeSpan>(nameof(CuttingTime)); }
			set { SetFieldValue(nameof(CuttingTime), value); }
		}

		/// <summary>
		/// Программа.
		/// </summary>
		[Field]
		[Title("title_program")]
		[Association(OnTargetRemove = OnRemoveAction.Cascade)]
		public ProcessingProgramRecord ProgramRecord
		{
			// Deleting the linked program record also deletes this confirmation record; no
			// owner-side action is declared.
			get { return GetFieldValue<ProcessingProgramRecord>(nameof(ProgramRecord)); }
			set { SetFieldValue(nameof(ProgramRecord), value); }
		}

		/// <summary>
		/// Принятые детали.
		/// </summary>
		[Field(Precision = DomainConstants.DecimalPrecision, Scale = DomainConstants.DecimalScale)]
		[Title("title_acceptedQuantity")]
		public decimal AcceptedQuantity
		{
			// This setter, the other two quantity setters and the counting type setter are
			// private, so outside this class these values are fixed once the constructor has set
			// them.
			get { return GetFieldValue<decimal>(nameof(AcceptedQuantity)); }
			private set { SetFieldValue(nameof(AcceptedQuantity), value); }
		}

		/// <summary>
		/// Неизвестные детали.
		/// </summary>
		[Field(Precision = DomainConstants.DecimalPrecision, Scale = DomainConstants.DecimalScale)]
		[Title("title_unknownQuantity")]
		public decimal UnknownQuantity
		{
			get { return GetFieldValue<decimal>(nameof(UnknownQuantity)); }
			private set { SetFieldValue(nameof(UnknownQuantity), value); }
		}

		/// <summary>
		/// Брак.
		/// </summary>
		[Field(Precision = DomainConstants.DecimalPrecision, Scale = DomainConstants.DecimalScale)]
		[Title("title_rejectedQuantity")]
		public decimal RejectedQuantity
		{
			get { return GetFieldValue<decimal>(nameof(RejectedQuantity)); }
			private set { SetFieldValue(nameof(RejectedQuantity), value); }
		}

		/// <summary>
		/// Тип подсчета выпуска.
		/// </summary>
		[Field]
		[Title("title_releaseCountingType")]
		public ReleaseCountingType ReleaseCountingType
		{
			get { return GetFieldValue<ReleaseCountingType>(nameof(ReleaseCountingType)); }
			private set { SetFieldValue(nameof(ReleaseCountingType), value); }
		}

		/// <summary>
		/// Нормализованная продолжительность выпуска.
		/// </summary>
		[Field]
		[Title("title_normalizedReleaseDuration")]
		public TimeSpan NormalizedDuration
		{
			// The constructor never assigns this or ProgramRecord, so both must be set by the
			// caller after construction when they are needed.
			get { return GetFieldValue<TimeSpan>(nameof(NormalizedDuration)); }
			set { SetFieldValue(nameof(NormalizedDuration), value); }
		}


		// Copies each argument into its matching field and validates nothing here; the private
		// Session constructor below is the one the ORM uses instead.
		public ProductionConfirmRecord(Equipment equipment, int number, DateTimeOffset timeStamp, int totalNumberOfMachinedParts, TimeSpan cuttingTime, ReleaseCountingType countingType, decimal acceptedQuantity, decimal unknownQuantity, decimal rejectedQuantity)
		{
			Equipment = equipment;
			Number = number;
			TimeStamp = timeStamp;
			TotalNumberOfMachinedParts = totalNumberOfMachinedParts;
			AcceptedQuantity = acceptedQuantity;
			UnknownQuantity = unknownQuantity;
			RejectedQuantity = rejectedQuantity;
			CuttingTime = cuttingTime;
			ReleaseCountingType = countingType;
		}

		/// <summary>
		/// Used by the ORM and the pipeline's entity factory, so none of the constructor values are set.
		/// </summary>
		private ProductionConfirmRecord(Session session)
			: base(session)
		{
		}
	}
}
