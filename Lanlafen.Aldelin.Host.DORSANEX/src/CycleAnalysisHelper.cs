using System;
using System.Globalization;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.DORSANEX.Host.Localization;
using Lanlafen.Orm;
using Lanlafen.Orm.Validation;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
	/// <summary>
	/// Справочник Анализ циклов
	/// </summary>
	[HierarchyRoot, Title("Title_CycleAnalize")]
	public class ReferenceBookOfCycleAnalize : ReferenceBookBase, ICanBeUndeletable, IDPALocalizable<ReferenceBookOfCycleAnalizeLocalization>
	{
		/// <summary>Уникальный внутренний идентификатор</summary>
		[Field]
		[IgnoreInEdit, IgnoreInGrid]
		public Guid InnerGuid { get; set; }

		/// <summary>Название записи</summary>
		[Title("Title_Name"), LocalizableField, NotNullOrEmpty]
		public string Name
		{
			// The name is stored per culture, and both the getter and the setter act on the
			// current culture's localization.
			get => Localizations.Current.Name;
			set => Localizations.Current.Name = value;
		}
		
		/// <inheritdoc />
		[Field]
		public DORSANEXLocalizationSet<ReferenceBookOfCycleAnalizeLocalization> Localizations { get; private set; }

		/// <inheritdoc cref="ICanBeUndeletable.Undeletable"/>
		public bool Undeletable => InnerGuid != Guid.Empty;

		/// <inheritdoc />
		public override string GetDisplayText() => Name;

		#region Конструкторы
		/// <summary>
		/// A record created with an inner guid becomes undeletable, because Undeletable is true
		/// whenever InnerGuid is not empty. An empty guid is refused here, so this constructor
		/// never makes a deletable record.
		/// </summary>
		internal ReferenceBookOfCycleAnalize(Guid innerGuid)
		{
			if (innerGuid == Guid.Empty)
				throw new ArgumentException(nameof(innerGuid));

			// This is the only place InnerGuid is assigned, and it is never reset to empty
			// afterwards.
			InnerGuid = innerGuid;
		}

		/// <inheritdoc />
		public ReferenceBookOfCycleAnalize()
		{
		}
		#endregion
	}
	
	/// <summary>
	/// Локализация cправочника «Анализ циклов»
	/// </summary>
	/// <remarks>
	/// Реализация локализации домена <see cref="ReferenceBookOfCycleAnalize">справочника «Анализ циклов» (описание см. там)</see>
	/// </remarks>
	[HierarchyRoot, Index(nameof(Name), nameof(CultureName), Unique = true)]
	public class ReferenceBookOfCycleAnalizeLocalization : DORSANEXLocalization<ReferenceBookOfCycleAnalize>, ILocalizationData, IDisplaysText
	{
		/// <summary>Название записи*</summary>
		[Field, NotNullOrEmpty]
		public string Name
		{
			// The unique index on Name and CultureName forbids two localizations with the same
			// name in the same culture, while the same name may repeat across cultures.
			get => GetFieldValue<string>(nameof(Name));
			set => SetFieldValue(nameof(Name), value);
		}
		/// <inheritdoc />
		public string GetDisplayText() => Name;
		
		#region Конструкторы
		/// <summary>
		/// Конструктор
		/// </summary>
		/// <param name="session">Сессия базы данных</param>
		/// <param name="culture">Язык</param>
		/// <param name="target">Объект домена, к которому относится локализация</param>
		public ReferenceBookOfCycleAnalizeLocalization(Session session, CultureInfo culture, ReferenceBookOfCycleAnalize target)
			: base(session, culture, target)
		{
		}
		#endregion
	}
	
	/// <summary>
	/// Модель времени выполнения операции программы.
	/// </summary>
	public class ProgramOperationTimeModel
	{
		/// <summary>
		/// Время выполнения операции.
		/// </summary>
		public TimeSpan OperationTime { get; set; }
	}
	/// <summary>
	/// Информация о произведенном уе по программам
	/// </summary>
	public class CompletedProgramEventInfo
	{
		/// <summary>
		/// Name and Count are plain carriers with no validation, so a count of zero or below is
		/// stored as given.
		/// </summary>
		public string Name { get; set; }
		public int Count { get; set; }
	}
}
