using System;
using System.Collections.Generic;
using System.Text;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Orm;
using Lanlafen.Orm.Configuration;
using Lanlafen.Orm.Validation;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  /// <summary>
  /// Оборудование.
  /// </summary>
  [Title("title_equipment")]
  [Index("Name", Unique = true)]
  [HierarchyRoot]
  public class Equipment : SettingEventStorageBase, IAvailableToTheGroupStructuralUnit, IInheritAvailableToTheGroup, IDisplaysText
  {
    #region Properties

    /// <summary>
    /// Подразделение.
    /// </summary>
    [Field]
    [NotNullConstraint]
    public DORSANEXDepartment Department { get; private set; }

    /// <summary>
    /// Модель.
    /// </summary>
    [Field]
    public string Model { get; set; }

    /// <summary>
    /// Тип обрабатываемых программ.
    /// </summary>
    [Field(DefaultValue=ParseNcDataType.Text)]
    public ParseNcDataType ParseNcDataType { get; set; }

    /// <summary>
    /// Формат имени УП в системе ЧПУ.
    /// </summary>
    [Field(DefaultValue=NcSystemNameFormatType.WithoutLeadingZeros)]
    public NcSystemNameFormatType NcSystemNameFormatType { get; set; }

    /// <summary>
    /// Инвентарный номер.
    /// </summary>
    [Field]
    public string InventoryNumber { get; set; }

    /// <summary>
    /// Группы оборудования.
    /// </summary>
    [Field]
    [Association(OnOwnerRemove = OnRemoveAction.Clear, OnTargetRemove = OnRemoveAction.Clear, PairTo = nameof(ReferenceBookOfGroupOfWorkingCenters.WorkCentres))]
    public EntitySet<ReferenceBookOfGroupOfWorkingCenters> EquipmentGroups { get; set; }

    /// <summary>
    /// (P003-01) Назначенный персонал.
    /// </summary>
    [Field]
    [Association(PairTo = nameof(EquipmentStaff.Equipment), OnOwnerRemove = OnRemoveAction.Cascade,
      OnTargetRemove = OnRemoveAction.Clear)]
    public EntitySet<EquipmentStaff> AssignedStaff { get; private set; }

    /// <summary>
    /// Модули оборудования.
    /// </summary>
    [Field]
    [Association(PairTo = nameof(IEquipmentModuleBase.Equipment), OnOwnerRemove = OnRemoveAction.Cascade,
      OnTargetRemove = OnRemoveAction.Clear)]
    public EntitySet<IEquipmentModuleBase> EquipmentModules { get; private set; }

    /// <summary>
    /// Наследовать доступность.
    /// </summary>
    [Field]
    public bool Inherit { get; set; }

    /// <summary>
    /// Группы пользователей.
    /// </summary>
    [Field]
    [Association(OnOwnerRemove = OnRemoveAction.Clear, OnTargetRemove = OnRemoveAction.Clear)]
    public EntitySet<Group> Groups { get; set; }

    /// <summary>
    /// Доступен ли объекту всем.
    /// </summary>
    [Field]
    public bool AvailableToAll { get; set; }

    /// <summary>
    /// Тип подсчета выпуска.
    /// </summary>
    [Field]
    public ReleaseCountingType ReleaseCountingType { get; set; }

    /// <summary>
    /// Способ формирования отображения счетчиков/таймеров.
    /// </summary>
    [Field]
    public CounterIncrementType CounterIncrementType { get; set; }

    /// <summary>
    /// Дискретность отображения выпуска.
    /// </summary>
    [Field]
    public int ReleaseDiscreteness { get; set; }

    /// <summary>
    /// Дискретность выпуска, учитываемая при превышении нормативного расхода.
    /// </summary>
    [Field(DefaultValue = 1, Precision = DomainConstants.DecimalPrecision, Scale = DomainConstants.DecimalScale)]
    public decimal NormativeReleaseDiscreteness { get; set; }

    /// <summary>
    /// Признак качества выпуска.
    /// </summary>
    [Field]
    public ReleaseQualityMark ReleaseQualityMark { get; set; }

    /// <summary>
    /// Трехмерная модель.
    /// </summary>
    [Field]
    [Association(OnOwnerRemove = OnRemoveAction.Clear, OnTargetRemove = OnRemoveAction.Deny)]
    public ReferenceBookOfThreeDModel ThreeDModel { get; set; }

    /// <summary>
    /// Persisted form of IgnoredInSummaryStateChannels as raw int bytes. The array is replaced on
    /// every set, not edited in place, so the change reaches the stored field.
    /// </summary>
    [Field]
    public byte[] PrivateIgnoredInSummaryStateChannels { get; private set; }

    /// <summary>
    /// Статус ожидания подтверждения завершения
    /// при завершении задания на выполнение операции c неготовой деталью.
    /// </summary>
    [Field]
    public bool ForemanMustConfirmIncompleteJobClose { get; set; }

    /// <summary>
    /// Статус ожидания подтверждения запуска задания на выполнение операции,
    /// отличной от ожидаемой согласно маршрутно-операционной технологии.
    /// </summary>
    [Field]
    public bool ForemanMustConfirmDisorderedJobStart { get; set; }

    /// <summary>
    /// Режим одновременной работы с несколькими заданиями.
    /// </summary>
    [Field]
    public bool AllowMultipleTasksSimultaneously { get; set; }

    /// <summary>
    /// Не позволять начинать задание на выполнение операции,
    /// когда уже приостановлено задание на выполнение другой операции.
    /// </summary>
    [Field]
    public bool ProhibitedJobStartWhenAnotherJobIsSuspended { get; set; }

    /// <summary>
    /// Режим одновременного отображения нескольких активных заданий персонала.
    /// </summary>
    [Field]
    public bool AllowMultiplePersonalShifts { get; set; }

    /// <summary>
    ///  Режим одновременного отображения нескольких активных заданий мастера.
    /// </summary>
    [Field]
    public bool AllowMultipleForemanShifts { get; set; }

    /// <summary>
    ///  Режим входа станка в сменное задание
    ///  с фиксированной загрузкой статистической информации.
    /// </summary>
    [Field]
    public bool UseMachineStatisticsOutput {get ;set ;}

    /// <summary>
    /// Запрашивать номер канала при запуске задания.
    /// </summary>
    [Field]
    public bool SpecifyChannelNumberOnJobStart { get; set; }

    /// <summary>
    /// Производитель.
    /// </summary>
    [Field]
    public string Manufacturer { get; set; }

    /// <summary>
    /// Система управления.
    /// </summary>
    [Field]
    public string ControlSystem { get; set; }

    /// <summary>
    /// Изображение оборудования.
    /// </summary>
    [Field]
    [Association(OnOwnerRemove = OnRemoveAction.Cascade, OnTargetRemove = OnRemoveAction.Clear)]
    public File Image { get; set; }

    /// <summary>
    /// Включена ли валидация в режиме реального времени.
    /// </summary>
    [Field]
    public bool EnableRealTimeValidation { get; set; }

    /// <summary>
    /// Стратегия определения используемой УП для валидации в режиме реального времени.
    /// </summary>
    [Field]
    public RealTimeValidationDetermineNcStrategy RealTimeValidationDetermineNcStrategy { get; set; }

    /// <summary>
    /// Список каналов, которые следует проигнорировать при вычислении сводного состояния.
    /// </summary>
    public int[] IgnoredInSummaryStateChannels
    {
      get
      {
        // A null or empty stored mask reads as an empty array, never null, so callers can
        // enumerate it without a check.
        if (PrivateIgnoredInSummaryStateChannels == null || PrivateIgnoredInSummaryStateChannels.Length == 0)
          return Array.Empty<int>();

        // Each channel mask takes four bytes in platform byte order, so 12 stored bytes give 3
        // ints.
        var maskArray = new int[PrivateIgnoredInSummaryStateChannels.Length / 4];
        // Buffer.BlockCopy counts bytes, so the whole stored array is copied into Length / 4 ints.
        // A stored length that is not a multiple of four throws here, because the target is
        // smaller than the byte count.
        Buffer.BlockCopy(PrivateIgnoredInSummaryStateChannels, 0, maskArray, 0, PrivateIgnoredInSummaryStateChannels.Length);
        return maskArray;
      }
      set
      {
        // Four bytes per int, so three channels become a 12-byte blob. A null value throws here,
        // so callers clear the list with an empty array.
        var byteArray = new byte[value.Length * 4];
        Buffer.BlockCopy(value, 0, byteArray, 0, byteArray.Length);
        // Only this setter writes the backing field, so the blob length stays a multiple of four
        // when it is set through this property.
        PrivateIgnoredInSummaryStateChannels = byteArray;
      }
    }

    #endregion

    #region IStructuralUnit members

    /// <inheritdoc />
    public override IStructuralUnit ParentUnit {
      // Department is the only parent, so availability that an Inherit flag takes on is looked up
      // from it.
      get { return Department; }
    }

    /// <inheritdoc />
    public override IEnumerable<IStructuralUnit> ChildUnits {
      // Equipment is a leaf of the structural tree and never has child units.
      get { return Array.Empty<IStructuralUnit>(); }
    }

    /// <inheritdoc />
    public override bool IsChildOf(IStructuralUnit owner)
    {
      IStructuralUnit myOwner = this;

      // Walks Department and its ancestors until the root, which has no parent. The object itself
      // never counts as its own owner, and a cycle in the parent chain would never end.
      while (myOwner.ParentUnit != null) {
        if (myOwner.ParentUnit == owner)
          return true;
        myOwner = myOwner.ParentUnit;
      }

      return false;
    }

    #endregion

    #region Methods
    /// <summary>
    /// Устанавливает подразделение.
    /// </summary>
    public void SetDepartment(DORSANEXDepartment newDepartment) => Department = newDepartment;

    #endregion

    #region IDisplaysText members

    /// <summary>
    /// Gets the display text.
    /// </summary>
    public string GetDisplayText()
    {
      return Name;
    }

    /// <inheritdoc />
    protected override string AliveObjectToString()
    {
      // The name is put into the localized "equipmentX" resource text.
      return ResourceManager.GetString("equipmentX", GetDisplayText());
    }
    #endregion

    #region Construction

    /// <summary>
    /// Конструктор.
    /// </summary>
    /// <param name="department">Подразделение.</param>
    /// <param name="server">Подключенный сервер.</param>
    /// <param name="name">Наименование</param>
    public Equipment(DORSANEXDepartment department, Server server, string name) : base(server)
    {
      Department = department;
      Name = name;
      // New equipment inherits availability from its department by default. AvailableToAll keeps
      // the bool default, false.
      Inherit = true;
      // A display step of one means every unit of output is shown.
      ReleaseDiscreteness = 1;
      // The counting type comes from the shared default, so all new equipment starts with the same
      // setting.
      ReleaseCountingType = Default.EquipmentReleaseCountingType;
    }

    /// <summary>
    /// Конструктор.
    /// </summary>
    /// <param name="department">Подразделение.</param>
    /// <param name="name">Наименование</param>
    public Equipment(DORSANEXDepartment department, string name) : this(department, null, name)
    {
      // Repeats the value already set by the chained constructor and changes nothing.
      ReleaseDiscreteness = 1;
    }

    /// <summary>
    /// Used by the ORM to build an instance from a stored row, so none of the constructor defaults
    /// are applied.
    /// </summary>
    private Equipment(Session session)
      : base (session)
    {
    }
    #endregion
  }
}
