/*
 * Flat models that copy fields out of domain entities such as equipment, equipment modules,
 * indicators and setting storages, plus a family of tree-node models for the enterprise hierarchy.
 * Constructors that take an entity read its navigation properties directly (department, server,
 * device, owner) and fill identifiers, names and composed "server/driver" strings. When a related
 * object is absent, they leave the optional fields at their defaults. Every tree node passes
 * through the BaseEnterpriseTreeViewModel constructor, which stores a string id and text and
 * derives the icon class and an inline colour style from the element type. The departments and
 * modules group nodes build their ids from a text prefix plus the owner's id, and
 * IndicatorSimpleModel also carries static helpers that turn boxed values into rounded doubles.
 */
#pragma warning disable
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Reactive.Linq;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;
using Lanlafen.Orm;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.Security;
using Lanlafen.DORSANEX.RealtimeContext;
using DORSANEX.Core.Localization;
#nullable enable





namespace Lanlafen.Aldelin.Host.DORSANEX
{
	/// <summary>
	/// ViewModel, предоставляющая данные о доступности объекта группам.
	/// </summary>
	public abstract class AvaliableToTheGroupModel
	{
		/// <summary>
			/// Идентификаторы групп, которым доступен объект.
			/// </summary>
		public long[] GroupIds	{ get; set; }

		/// <summary>
			/// Признак, показывающий наследуются ли параметры доступа в предыдущем объекте.
			/// </summary>
		public bool Inherit	{ get; set; }

		/// <summary>
			/// Признак, показывающий доступен ли объект всем группам.
			/// </summary>
		public bool AvailableToAll	{ get; set; }

		/// <summary>
			/// Группы, которым доступен объект.
			/// </summary>
		public string Groups	{ get; set; }

		/// <summary>
			/// Фактические группы, которым доступен объект (с учетом признака <see cref="Inherit" />).
			/// </summary>
		public string InheritedGroups	{ get; set; }

		/// <summary>
			/// Признак, показывающий доступен ли объект всем группам (с учетом признака <see cref="Inherit" />).
			/// </summary>
		public bool InheritedAvailableToAll	{ get; set; }

		/// <summary>
		/// Being internal, this constructor lets only types in this assembly derive from the base;
		/// the department, enterprise, equipment and site models below share its group-access
		/// fields through inheritance.
		/// </summary>
		internal AvaliableToTheGroupModel()
		{
		}
	}

	/// <summary>
	/// Input for creating equipment; every property is init-only, so the values are fixed once the
	/// object initializer finishes.
	/// </summary>
	public class CreateEquipmentModel
	{
		public long DepartmentId	{ get; init; }

		/// <summary>
		/// Marked required, so every object initializer must set Name or the code does not compile;
		/// the other properties may be omitted and keep their defaults (null, 0 or an empty Guid).
		/// </summary>
		public required string Name	{ get; init; }

		public string? Model	{ get; init; }

		public string? InventoryNumber	{ get; init; }

		public string? Description	{ get; init; }

		public long[]? EquipmentGroupIds	{ get; init; }

		public Guid DriverIdentifier	{ get; init; }

		public long ServerId	{ get; init; }
	}

	public class DepartmentModel: AvaliableToTheGroupModel
	{
		public long Id	{ get; set; }

		public long SiteId	{ get; set; }

		public long? OwnerDepartmentId	{ get; set; }

		public string Name	{ get; set; }

		public string? Description	{ get; set; }

		public long? ThreeDModelId	{ get; set; }

		public string? ThreeDModelName	{ get; set; }

		public long? ThreeDModelFileId	{ get; set; }

		public string? ThreeDModelFileName	{ get; set; }
		
		public string? Path	{ get; set; }
	}
	
	/// <summary>
	/// Представляет модель предприятия.
	/// </summary>
	public class EnterpriseModel: AvaliableToTheGroupModel
	{
		///<inheritdoc cref="DORSANEXObject.Id"/>
		public long Id	{ get; set; }

		/// <summary>
			/// Наименование предриятия.
			/// </summary>
		public string Name	{ get; set; }

		/// <summary>
			/// Описание (смысловая нагрузка) предприятия.
			/// </summary>
		public string? Description	{ get; set; }
	}

	public class EquipmentForDriverModel
	{
		public long Id	{ get; set; }

		public long EquipmentId	{ get; set; }

		public long DepartmentId	{ get; set; }

		public string DepartmentName	{ get; set; }

		public bool IsModule	{ get; set; }

		public string Name	{ get; set; }

		public string? Description	{ get; set; }

		public string? Driverinfo	{ get; set; }

		public string? ServerName	{ get; set; }

		/// <summary>
		/// Flattens either an equipment or one of its modules into one row; Id always comes from
		/// the passed object, while EquipmentId points at the equipment itself or, for a module, at
		/// its owning equipment.
		/// </summary>
		public EquipmentForDriverModel(SettingEventStorageBase inst)
		{
			Id = inst.Id;
			if (inst is Equipment e)
			{
				// For a plain equipment the row's Id and EquipmentId hold the same value.
				EquipmentId = e.Id;
				Name = e.Name;
				DepartmentId = e.Department.Id;
				DepartmentName = e.Department.Name;
				IsModule = false;
				Description = e.Description;
				ServerName = e.Server?.Name;
				// When the equipment has no server, ServerName is null and the interpolation
				// renders it as empty, so driver D gives "/D"; with server S it gives "S/D".
				Driverinfo = $"{ServerName}/{e.DriverName}";
			}
			else if (inst is EquipmentModuleBase m)
			{
				EquipmentId = m.Equipment.Id;
				Name = m.Name;
				// Module rows take the department id of the owning equipment.
				DepartmentId = m.Equipment.Department.Id;
				// Module rows show their position as "department/equipment", e.g. department
				// "Assembly" and equipment "Lathe 3" give "Assembly/Lathe 3".
				DepartmentName = m.Equipment.Department.Name + "/" + m.Equipment.Name;
				IsModule = true;
				Description = m.Description;
				// Server and driver are taken from the module's own Server and DriverName, not
				// from its equipment.
				ServerName = m.Server?.Name;
				Driverinfo = $"{ServerName}/{m.DriverName}";
			}
			else
			{
				// Any other storage type is rejected, with the runtime type name as the exception
				// message.
				throw new NotSupportedException(inst.GetType().Name);

			}
		}
	}
	
	/// <summary>
		/// Группа оборудования вместе с входящим в неё оборудованием.
		/// </summary>
	public class EquipmentGroupWithEquipmentsModel
	{
		public long Id	{ get; set; }

		public string Name	{ get; set; }

		public EquipmentShortModel[] Equipments	{ get; set; }
	}

	public class EquipmentModel: AvaliableToTheGroupModel
	{
		public long Id	{ get; set; }

		public long DepartmentId	{ get; set; }

		public string DepartmentName	{ get; set; }

		/// <summary>
		/// Data-annotation validation rejects a null, empty or whitespace-only Name.
		/// </summary>
		[Required]
		public string Name	{ get; set; }

		public string? Model	{ get; set; }

		public string? InventoryNumber	{ get; set; }

		public string? Description	{ get; set; }

		/// <summary>
		/// Defaults to an empty array, so a model built without setting groups still yields a
		/// non-null list.
		/// </summary>
		public long[] EquipmentGroupIds	{ get; set; } = [];

		public string? EquipmentGroupNames	{ get; set; }

		public Guid DriverIdentifier	{ get; set; }

		public long ServerId	{ get; set; }

		public string? ServerName	{ get; set; }

		public string Driverinfo	{ get; set; }

		public int MainChannel	{ get; set; }

		public ReleaseCountingType ReleaseCountingType	{ get; set; }

		public ParseNcDataType ParseNcDataType	{ get; set; }

		public NcSystemNameFormatType NcSystemNameFormatType	{ get; set; }

		public int ReleaseDiscreteness	{ get; set; }

		public decimal NormativeReleaseDiscreteness	{ get; set; }

		public ReleaseQualityMark ReleaseQualityMark	{ get; set; }

		public string? StaffRoles	{ get; set; }

		public long? ThreeDModelId	{ get; set; }

		public string? ThreeDModelName	{ get; set; }

		public int[]? IgnoredInSummaryStateChannels	{ get; set; }

		public bool ForemanMustConfirmIncompleteJobClose	{ get; set; }

		public bool ForemanMustConfirmDisorderedJobStart	{ get; set; }

		public bool AllowMultipleTasksSimultaneously	{ get; set; }

		public bool ProhibitedJobStartWhenAnotherJobIsSuspended	{ get; set; }

		public bool AllowMultiplePersonalShifts	{ get; set; }

		public bool AllowMultipleForemanShifts	{ get; set; }

		public bool UseMachineStatisticsOutput	{ get; set; }

		public CounterIncrementType CounterIncrementType	{ get; set; }

		public string? Manufacturer	{ get; set; }

		public string? ControlSystem	{ get; set; }

		public bool SpecifyChannelNumberOnJobStart	{ get; set; }
	}

	public class EquipmentModuleModel
	{
		public long Id	{ get; set; }

		public long EquipmentId	{ get; set; }

		public long ServerId	{ get; set; }

		public Guid DriverIdentifier	{ get; set; }

		public string Name	{ get; set; }

		public string? ServerName	{ get; set; }

		public string? Driverinfo	{ get; set; }

		public int MainChannel	{ get; set; }

		/// <summary>
		/// Copies the module's own fields; the server-related fields are filled only when a server
		/// is attached.
		/// </summary>
		public EquipmentModuleModel(EquipmentModule equipmentModule)
		{
			Id = equipmentModule.Id;
			EquipmentId = equipmentModule.Equipment.Id;
			DriverIdentifier = equipmentModule.DriverIdentifier;
			Name = equipmentModule.Name;
			if (equipmentModule.Server != null)
			{
				ServerName = equipmentModule.Server.Name;
				ServerId = equipmentModule.Server.Id;
				// Driverinfo needs both a server and a non-empty driver name, otherwise it stays
				// null; without a server, ServerId also stays 0 and ServerName null.
				if (!String.IsNullOrEmpty(equipmentModule.DriverName))
				{
					Driverinfo = $"{equipmentModule.Server.Name}/{equipmentModule.DriverName}";
				}
			}
			MainChannel = equipmentModule.MainChannel;
		}

		/// <summary>
		/// Leaves every property at its default value.
		/// </summary>
		public EquipmentModuleModel()
		{
		}
	}

	public class EquipmentStaffAssignmentModel
	{
		/// <summary>
		/// The range 1..long.MaxValue makes validation reject the default 0 and any negative id, so
		/// the staff and the equipment ids must both be set explicitly.
		/// </summary>
		[Range(1, long.MaxValue, ErrorMessage = "Value for {0} must be between {1} and {2}.")]
		public long StaffId	{ get; set; }

		[Range(1, long.MaxValue, ErrorMessage = "Value for {0} must be between {1} and {2}.")]
		public long EquipmentId	{ get; set; }

		public EquipmentStaffRole StaffType	{ get; set; }

		public int Order	{ get; set; }
	}

	/// <summary>
	/// Краткая модель-описатель назначенного оператора на станок.
	/// </summary>
	public class EquipmentOperatorShortModel
	{
		/// <summary>
			/// Идентификатор сотрудника станка.
			/// </summary>
		public long Id	{ get; set; }

		/// <summary>
			/// Имя департамента, к которой привязан сотрудник.
			/// </summary>
		public string DepartmentName	{ get; set; }

		/// <summary>
			/// Имя сотрудника.
			/// </summary>
		public string Name	{ get; set; }

		/// <summary>
			/// Описание.
			/// </summary>
		public string Description	{ get; set; }
	}

	/// <summary>
		/// Краткая модель-описатель оборудования.
		/// </summary>
	public class EquipmentShortModel
	{
		/// <summary>
			/// Идентификатор оборудования.
			/// </summary>
		public long Id	{ get; set; }

		/// <summary>
			/// Имя департамента, к которому привязано оборудование.
			/// </summary>
		public string DepartmentName	{ get; set; }

		/// <summary>
			/// Имя оборудования.
			/// </summary>
		public string Name	{ get; set; }

		/// <summary>
			/// Описание.
			/// </summary>
		public string Description	{ get; set; }

		/// <summary>
			/// Группы оборудования, к которым может быть прикреплено оборудование.
			/// </summary>
		public IdNameModel[] EquipmentGroups	{ get; set; }

		/// <summary>
			/// Путь к оборудованию без указания предпритяия и цеха в котором оборудование находится.
			/// </summary>
		public string ShortPath	{ get; set; }
	}

	public class ChannelDetailInfo
	{
		public int ChannelNumber	{ get; set; }

		public string ChannelName	{ get; set; }

		public bool IsUsedInSummaryState	{ get; set; }
	}

	public class EquipmentWithChannelsModel: EquipmentModel
	{
		public ChannelDetailInfo[] ChannelInfoList	{ get; set; }

		public int[] ChannelNumbers	{ get; set; }

		public string[] ChannelNames	{ get; set; }
	}

	/// <summary>
	/// Аггрегирующая ViewModel включающая показатель и доп информацию по нему
	/// </summary>
	public class IndicatorModel: IndicatorSimpleModel
	{
		public string? FileStoreFolder	{ get; set; }

		public IndicatorModel(Indicator indicator, string? indicatorLogFolder)
			: base(indicator)
		{
			// A null or empty root yields an empty string instead of a path; otherwise the
			// indicator id becomes a subfolder, so root "logs" and id 42 give "logs/42" with the
			// platform's directory separator.
			FileStoreFolder = string.IsNullOrEmpty(indicatorLogFolder) ? string.Empty : Path.Combine(indicatorLogFolder, indicator.Id.ToString());
		}

		/// <summary>
		/// Leaves FileStoreFolder null and the base fields at their defaults.
		/// </summary>
		public IndicatorModel()
		{
		}
	}

	/// <summary>
	/// Содержит информацию по показателю
	/// </summary>
	public class IndicatorSimpleModel
	{
		///<inheritdoc cref="DORSANEXObject.Id"/>
		public long Id	{ get; init; }

		///<inheritdoc cref="Indicator.Owner"/>
		[Range(1, long.MaxValue, ErrorMessage = "Value for {0} must be between {1} and {2}.")]
		public long OwnerId	{ get; set; }

		///<inheritdoc cref="Indicator.Name"/>
		public string? Name	{ get; set; }

		///<inheritdoc cref="Indicator.StateName"/>
		public string StateName	{ get; set; }

		///<inheritdoc cref="Indicator.StateField"/>
		public string? StateField	{ get; set; }

		///<inheritdoc cref="Indicator.Device"/>
		public long DeviceId	{ get; set; }

		public DriverDeviceClass DeviceClass	{ get; set; }

		public string? DeviceName	{ get; set; }

		public int Number	{ get; init; }

		///<inheritdoc cref="Indicator.MemoryStoreCountLimit"/>
		public int MemoryStoreCountLimit	{ get; init; }

		///<inheritdoc cref="Indicator.FileStoreDaysLimit" />
		public long? FileStoreDaysLimit	{ get; set; }

		///<inheritdoc cref="ThresholdIndicator.ValueRange"/>
		public long? ValueRange	{ get; set; }

		/// <summary>
		/// Get-only, so only the entity constructor sets it; it stays null for models created with
		/// the parameterless constructor.
		/// </summary>
		public string Title	{ get; }

		/// <summary>
		/// True only when the source indicator is a ThresholdIndicator (or a subtype of it); false
		/// after parameterless construction.
		/// </summary>
		public bool ThresholdIndicator	{ get; }

		/// <summary>
		/// Math.Round with two digits uses banker's rounding, so an exact midpoint goes to the even
		/// digit: 1.125 becomes 1.12, while 1.126 becomes 1.13.
		/// </summary>
		public static double RoundIndicatorValue(double d)
		{
			return Math.Round(d, 2);
		}

		/// <summary>
		/// Converts the boxed value through GetDoubleValue before rounding, so true gives 1, a
		/// string gives 0 and an int 7 gives 7.
		/// </summary>
		public static double RoundIndicatorValue(object d)
		{
			return Math.Round((double)GetDoubleValue(d), 2);
		}

		/// <summary>
		/// Maps any value to a double: numeric types convert through IConvertible, bools map to 1.0
		/// or 0.0, and everything else, including null, yields 0.0.
		/// </summary>
		public static double GetDoubleValue(object? value)
		{
			if (!IsNumber(value))
			{
				// On the non-numeric path only a bool carries a value; a string such as "5" still
				// returns 0.0 because strings are never parsed.
				return value is bool flag ? flag ? 1.0 : 0.0 : 0.0;
			}
			return (value as IConvertible)?.ToDouble(null) ?? 0.0;
		}

		/// <summary>
		/// Decides whether GetDoubleValue converts a value numerically or treats it as non-numeric.
		/// </summary>
		public static bool IsNumber(object? obj)
		{
			// Null is never a number.
			if (object.Equals(obj, null))
			{
				return false;
			}
			Type type = obj.GetType();
			// Any enum value counts as a number, whatever its underlying type.
			if (type.IsEnum)
			{
				return true;
			}
			type = Nullable.GetUnderlyingType(type) ?? type;
			if (type.IsPrimitive)
			{
				// Among primitives, bool, char and the native-sized integers nint and nuint are
				// excluded; the remaining integer types from byte to ulong, plus float and double,
				// count as numbers.
				return type != typeof(bool) && type != typeof(char) && type != typeof(nint) && type != typeof(nuint);
			}
			// Decimal is not a primitive type, so it is checked separately; any other type, such
			// as string or DateTime, is rejected.
			return type == typeof(decimal);
		}

		/// <summary>
		/// Produces text such as "Spindle - Running (Load)"; a null StateField leaves empty
		/// parentheses "()".
		/// </summary>
		public override string? ToString()
		{
			return $"{Name} - {StateName} ({StateField})";
		}

		/// <summary>
		/// Copies the indicator entity and requires an owner: Owner is dereferenced with the
		/// null-forgiving operator, so a null Owner throws NullReferenceException here.
		/// </summary>
		public IndicatorSimpleModel(Indicator indicator)
		{
			Id = indicator.Id;
			OwnerId = indicator.Owner!.Id;
			// Title and Name both start as the indicator name; Name stays settable afterwards
			// while Title is fixed.
			Title = indicator.Name;
			Name = indicator.Name;
			StateName = indicator.StateName;
			StateField = indicator.StateField;
			// A missing device leaves DeviceId at 0.
			DeviceId = indicator.Device?.Id ?? 0;
			// Device-specific fields are filled only when a device exists; otherwise Number stays
			// 0, DeviceName null and DeviceClass at the enum's default value.
			if (indicator.Device is { } device)
			{
				Number = device.Identifier;
				DeviceName = device.Name;
				DeviceClass = device.Class;
			}
			MemoryStoreCountLimit = indicator.MemoryStoreCountLimit;
			FileStoreDaysLimit = indicator.FileStoreDaysLimit;
			// Only the id of the value range is kept, and it is null when the indicator has no
			// range.
			ValueRange = indicator.ValueRange?.Id;
			ThresholdIndicator = indicator is ThresholdIndicator _;
		}

		/// <summary>
		/// Leaves Title null and ThresholdIndicator false, since both are get-only and only the
		/// entity constructor assigns them.
		/// </summary>
		public IndicatorSimpleModel() {}
	}

	/// <summary>
		/// Краткая модель-описатель экземпляра показателя.
		/// </summary>
	public class IndicatorThinModel
	{
		/// <summary>
			/// Идентификатор экземлпяра показателя.
			/// </summary>
		public long Id	{ get; set; }

		/// <summary>
			/// Имя модели показателя.
			/// </summary>
		public string Name	{ get; set; }
	}

	/// <summary>
	/// Аггрегирующая ViewModel включающая показатель и доп информацию по нему
	/// </summary>
	public class MultiLanguageIndicatorModel: IndicatorModel
	{
		public MultiLanguageValue Names	{ get; set; }

		public MultiLanguageIndicatorModel()
		{
			// Starts with an empty multi-language value, so Names is not null for a model built
			// without an indicator.
			Names = new MultiLanguageValue();
		}

		public MultiLanguageIndicatorModel(Indicator indicator, string? indicatorLogFolder)
			: base(indicator, indicatorLogFolder)
		{
			// Collects the Name of each localization record of the indicator into Names; by this
			// point the base constructors have already filled the plain fields and the folder.
			Names = MultiLanguageValue.Get<IndicatorLocalization, Indicator>(indicator.Localizations, (IndicatorLocalization c) => c.Name);
		}
	}

	public class SettingEventStorageModel
	{
		public long Id	{ get; set; }

		[Range(1, long.MaxValue, ErrorMessage = "Value for {0} must be between {1} and {2}.")]
		public long OwnerId	{ get; set; }

		public Guid DriverStateIdentifier	{ get; set; }

		/// <summary>
		/// Validation rejects a null or empty EventName with the given message.
		/// </summary>
		[Required(ErrorMessage = "EventName can't be null.")]
		public string EventName	{ get; set; }

		public string? EntityName	{ get; set; }

		public bool IsActive	{ get; set; }

		public IEnumerable<SettingsValueStorageModel>? SettingsValueStorages	{ get; set; }
	}

	public class SettingsValueStorageModel
	{
		public long Id	{ get; set; }

		[Required(ErrorMessage = "ValueName can't be null.")]
		public string ValueName	{ get; set; }

		public string? EntityFieldName	{ get; set; }

		/// <summary>
		/// Pre-fills the model from an existing stored value whose name matches the requested one.
		/// </summary>
		public SettingsValueStorageModel(SettingEventStorage settingEventStorage, string valueName)
		{
			// SingleOrDefault returns null when no entry matches and throws
			// InvalidOperationException when two entries share the name, so value names must be
			// unique within one storage.
			SettingsValueStorage update = settingEventStorage.SettingsValueStorages.SingleOrDefault(svs => svs.ValueName == valueName);
			// Without a match, Id stays 0 and EntityFieldName stays null, so the model carries
			// only the requested name.
			if (update != null)
			{
				Id = update.Id;
				EntityFieldName = update.EntityFieldName;
			}
			ValueName = valueName;
		}

		/// <summary>
		/// Name-only model; Id stays 0 and EntityFieldName null.
		/// </summary>
		public SettingsValueStorageModel(string valueName)
		{
			ValueName = valueName;
		}

		public SettingsValueStorageModel()
		{
		}
	}

	/// <summary>
			/// Представляет модель производственного участка (цеха).
			/// </summary>
	public class SiteModel : AvaliableToTheGroupModel
	{
		///<inheritdoc cref="DORSANEXObject.Id"/>
		public long Id	{ get; set; }

		/// <summary>
			/// Наименование производственного участка.
			/// </summary>
		public string Name	{ get; set; }

		/// <summary>
			/// Описание (смысловая нагрузка) производственного участка.
			/// </summary>
		public string? Description	{ get; set; }

		///<inheritdoc cref="Site.Owner"/>
		public long EnterpriseId	{ get; set; }
	}
	
	/// <summary>
	/// Основной класс для представления элементов иерархической структуры производства
	/// </summary>
	/// <remarks>Данный класс отличается от базового классом <see cref="BaseEnterpriseTreeViewModel"/> тем, что наименование строится на основе выбранного пути</remarks>
	public class BaseEnterpriseTreeViewModelWithPath : BaseEnterpriseTreeViewModel
	{
		/// <summary>
			/// Представляет путь к элементам иерахической структуры
			/// </summary>
		public string? Path	{ get; set; }

		/// <summary>
			/// Инициализация экземпляра класса <see cref="BaseEnterpriseTreeViewModelWithPath"/>
			/// </summary>
		public BaseEnterpriseTreeViewModelWithPath(long identifier, string text, ElementTypesOfEnterprise type, string? path)
			: base(identifier, text, type)
		{
			// Path is stored exactly as given and may be null.
			Path = path;
		}
	}

	/// <summary>
	/// Основной класс для представления элементов иерархической структуры производства
	/// </summary>
	public class BaseEnterpriseTreeViewModel : BaseTreeViewModel
	{
		/// <summary>
			/// Тип элемента иерархической структуры
			/// </summary>
		public ElementTypesOfEnterprise Type	{ get; set; }

		/// <summary>
			/// Определяет доступность выбора объекта
			/// </summary>
		public bool CanBeSelected	{ get; set; } = true;

		/// <summary>
			/// Инициализация экземпляра класса <see cref="BaseEnterpriseTreeViewModel"/>
			/// </summary>
		public BaseEnterpriseTreeViewModel(string identifier, string text, ElementTypesOfEnterprise type)
		{
			// Id is a string, so both numeric entity ids (converted by the protected constructor,
			// e.g. 15 becomes "15") and prefixed group ids such as "departments15" fit the same
			// field.
			Id = identifier;
			Text = text;
			Type = type;
			// Icon and style are computed once from Type here, so assigning Type later does not
			// recompute them.
			IconSrc = GetIconByType(Type).GetFullClass();
			// Yields an inline CSS rule such as "color: OrangeRed;" for a site; types without a
			// colour give "color: ;".
			Style = $"color: {GetColorByType(Type)};";
		}

		/// <summary>
			/// Инициализация экземпляра класса <see cref="BaseEnterpriseTreeViewModel"/>
			/// </summary>
		protected BaseEnterpriseTreeViewModel(long identifier, string text, ElementTypesOfEnterprise type)
			: this(identifier.ToString(), text, type)
		{
		}

		/// <summary>
			/// Инициализация экземпляра класса <see cref="BaseEnterpriseTreeViewModel"/>
			/// </summary>
		public BaseEnterpriseTreeViewModel()
		{
		}

		/// <summary>
		/// Maps each element type to a CSS colour name; singular and plural variants of a kind
		/// share a colour, foremen, mechanics and modules all use Black, and Undefinded or any
		/// unlisted type falls back to an empty string.
		/// </summary>
		private static string GetColorByType(ElementTypesOfEnterprise type)
		{
			return type switch
			{
				ElementTypesOfEnterprise.Undefinded => string.Empty,
				ElementTypesOfEnterprise.Enterprise => "Indigo",
				ElementTypesOfEnterprise.Site => "OrangeRed",
				ElementTypesOfEnterprise.Department or ElementTypesOfEnterprise.Departments => "ForestGreen",
				ElementTypesOfEnterprise.Equipment or ElementTypesOfEnterprise.Equipments => "SaddleBrown",
				ElementTypesOfEnterprise.Logs or ElementTypesOfEnterprise.Log => "RoyalBlue",
				ElementTypesOfEnterprise.Indicators or ElementTypesOfEnterprise.Indicator or ElementTypesOfEnterprise.DevicesWithIndicators => "DarkOrange",
				ElementTypesOfEnterprise.LogData => "IndianRed",
				ElementTypesOfEnterprise.EquipmentOperators or ElementTypesOfEnterprise.EquipmentOperator => "Teal",
				ElementTypesOfEnterprise.EquipmentForemen or ElementTypesOfEnterprise.EquipmentForeman => "Black",
				ElementTypesOfEnterprise.EquipmentMechanics or ElementTypesOfEnterprise.EquipmentMechanic => "Black",
				ElementTypesOfEnterprise.Loading => "Gray",
				ElementTypesOfEnterprise.Devices or ElementTypesOfEnterprise.DeviceWithIndicators => "RoyalBlue",
				ElementTypesOfEnterprise.Modules or ElementTypesOfEnterprise.Module => "Black",
				ElementTypesOfEnterprise.EquipmentVideo => "Green",
				ElementTypesOfEnterprise.StorageZone or ElementTypesOfEnterprise.StorageZones => "SteelBlue",
				ElementTypesOfEnterprise.StorageUnit => "DarkCyan",
				ElementTypesOfEnterprise.StorageLocation => "LightCoral",
				ElementTypesOfEnterprise.Magazine => "RoyalBlue",
				ElementTypesOfEnterprise.MagazinePlace => "RoyalBlue",
				_ => string.Empty,
			};
		}

		/// <summary>
		/// Picks the icon per type: operator and foremen groups and all mechanic nodes, including a
		/// single mechanic, get the multi-user icon; single operators and foremen get the
		/// single-user icon; every storage kind shares the archive icon; and unlisted types get
		/// None.
		/// </summary>
		private static FontAwesomeIcon GetIconByType(ElementTypesOfEnterprise type)
		{
			return type switch
			{
				ElementTypesOfEnterprise.Undefinded => FontAwesomeIcon.None,
				ElementTypesOfEnterprise.Enterprise => FontAwesomeIcon.University,
				ElementTypesOfEnterprise.Site => FontAwesomeIcon.Building,
				ElementTypesOfEnterprise.Department or ElementTypesOfEnterprise.Departments => FontAwesomeIcon.Sitemap,
				ElementTypesOfEnterprise.Equipment or ElementTypesOfEnterprise.Equipments => FontAwesomeIcon.Gavel,
				ElementTypesOfEnterprise.Logs or ElementTypesOfEnterprise.Log => FontAwesomeIcon.FileTextO,
				ElementTypesOfEnterprise.Indicators or ElementTypesOfEnterprise.Indicator or ElementTypesOfEnterprise.DevicesWithIndicators => FontAwesomeIcon.LightbulbO,
				ElementTypesOfEnterprise.LogData => FontAwesomeIcon.List,
				ElementTypesOfEnterprise.EquipmentOperators or ElementTypesOfEnterprise.EquipmentForemen => FontAwesomeIcon.Users,
				ElementTypesOfEnterprise.EquipmentOperator or ElementTypesOfEnterprise.EquipmentForeman => FontAwesomeIcon.User,
				ElementTypesOfEnterprise.EquipmentMechanics or ElementTypesOfEnterprise.EquipmentMechanic => FontAwesomeIcon.Users,
				ElementTypesOfEnterprise.Loading => FontAwesomeIcon.Spinner,
				ElementTypesOfEnterprise.Devices or ElementTypesOfEnterprise.DeviceWithIndicators => FontAwesomeIcon.Usb,
				ElementTypesOfEnterprise.Modules or ElementTypesOfEnterprise.Module => FontAwesomeIcon.Inbox,
				ElementTypesOfEnterprise.EquipmentVideo => FontAwesomeIcon.Video,
				ElementTypesOfEnterprise.StorageZone or ElementTypesOfEnterprise.StorageUnit
					or ElementTypesOfEnterprise.StorageLocation or ElementTypesOfEnterprise.StorageZones => FontAwesomeIcon.Archive,
				ElementTypesOfEnterprise.Magazine => FontAwesomeIcon.Cogs,
				ElementTypesOfEnterprise.MagazinePlace => FontAwesomeIcon.Cog,
				_ => FontAwesomeIcon.None,
			};
		}

		/// <summary>
		/// Returns a new array on each call that lists this class, its path subclass and the other
		/// tree-node types, including the "Static" variants, in the order written.
		/// </summary>
		public Type[] GetImplementationTypes()
		{
			return
			[
				typeof(BaseEnterpriseTreeViewModelWithPath),
				typeof(BaseEnterpriseTreeViewModel),
				typeof(DepartmentsTreeViewModel),
				typeof(DepartmentTreeViewModel),
				typeof(EnterprisesTreeViewModel),
				typeof(EnterpriseTreeViewModel),
				typeof(EquipmentForemenTreeViewModel),
				typeof(EquipmentModulesTreeViewModel),
				typeof(EquipmentModuleTreeViewModel),
				typeof(EquipmentOperatorsTreeViewModel),
				typeof(EquipmentOperatorTreeViewModel),
				typeof(EquipmentForemanTreeViewModel),
				typeof(EquipmentMechanicTreeViewModel),
				typeof(EquipmentStaffTreeViewModel),
				typeof(EquipmentMechanicsTreeViewModel),
				typeof(EquipmentsTreeViewModel),
				typeof(EquipmentTreeViewModel),
				typeof(EquipmentVideoTreeViewModel),
				typeof(IndicatorsTreeViewModel),
				typeof(IndicatorsOfDeviceTreeViewModel),
				typeof(DeviceClassIndicatorsTreeViewModel),
				typeof(IndicatorTreeViewModel),
				typeof(LogDataTreeViewModel),
				typeof(LogTreeViewModel),
				typeof(SiteTreeViewModel),
				typeof(DepartmentsTreeViewModelStatic),
				typeof(DepartmentTreeViewModelStatic),
				typeof(EnterprisesTreeViewModelStatic),
				typeof(EnterpriseTreeViewModelStatic),
				typeof(EquipmentForemenTreeViewModelStatic),
				typeof(EquipmentModuleTreeViewModelStatic),
				typeof(EquipmentOperatorsTreeViewModelStatic),
				typeof(EquipmentOperatorTreeViewModelStatic),
				typeof(EquipmentForemanTreeViewModelStatic),
				typeof(EquipmentMechanicTreeViewModelStatic),
				typeof(EquipmentMechanicsTreeViewModelStatic),
				typeof(EquipmentsTreeViewModelStatic),
				typeof(EquipmentTreeViewModelStatic),
				typeof(IndicatorsTreeViewModelStatic),
				typeof(IndicatorTreeViewModelStatic),
				typeof(LogTreeViewModelStatic),
				typeof(MagazinePlaceTreeViewModelStatic),
				typeof(MagazineTreeViewModelStatic),
				typeof(SiteTreeViewModelStatic),
				typeof(StorageLocationTreeViewModelStatic),
				typeof(StorageUnitTreeViewModelStatic),
				typeof(StorageZoneTreeViewModelStatic),
				typeof(StorageLocationTreeViewModel),
				typeof(StorageUnitTreeViewModel),
				typeof(StorageZonesTreeViewModel),
				typeof(StorageZoneTreeViewModel),
			];
		}
	}
	
	/// <summary>
	/// <see cref="BaseEnterpriseTreeViewModel"/> Объект определяющий подразделения предприятия
	/// </summary>
	public class DepartmentsTreeViewModel : BaseEnterpriseTreeViewModel
	{
		/// <summary>
			/// Представляет идентификатор родительского отдела
			/// </summary>
		public long DepartmentId	{ get; set; }

		/// <summary>
			/// Представляет идентификатор родительского участка
			/// </summary>
		public long SiteId	{ get; set; }

		/// <summary>
			/// Инициализация экземпляра класса <see cref="DepartmentsTreeViewModel"/>
			/// </summary>
		public DepartmentsTreeViewModel(DORSANEXDepartment department, ILocalizationService localizer)
			: base($"departments{department.Id}", localizer.Translate("departments"), ElementTypesOfEnterprise.Departments)
		{
			// The node id is "departments" plus the department id, e.g. "departments15", which
			// keeps it apart from the department node id "15"; DepartmentId and SiteId record the
			// parent department and its site.
			DepartmentId = department.Id;
			SiteId = department.Site.Id;
		}
	}
	
	public class DepartmentTreeViewModel : BaseEnterpriseTreeViewModel
	{
		public long DepartmentId	{ get; set; }

		public long SiteId	{ get; set; }

		public DepartmentTreeViewModel(DORSANEXDepartment department)
			: base(department.Id, department.Name, ElementTypesOfEnterprise.Department)
		{
			// The node id is the department id as text, and DepartmentId keeps the same value as a
			// number.
			DepartmentId = department.Id;
			SiteId = department.Site.Id;
		}

		/// <summary>
		/// Sets only the id and text; DepartmentId and SiteId stay 0.
		/// </summary>
		public DepartmentTreeViewModel(long identifier, string text)
			: base(identifier, text, ElementTypesOfEnterprise.Department)
		{
		}

		public DepartmentTreeViewModel()
		{
		}
	}
	/// <summary>
	/// <see cref="BaseEnterpriseTreeViewModel"/> Объект определяющий предприятия
	/// </summary>
	public class EnterprisesTreeViewModel : BaseEnterpriseTreeViewModel
	{
		/// <summary>
			/// Инициализация экземпляра класса <see cref="EnterprisesTreeViewModel"/>
			/// </summary>
		public EnterprisesTreeViewModel(Enterprise[] enterprises)
			: base(Guid.NewGuid().ToString(), ResourceManager.GetString("enterprises"), ElementTypesOfEnterprise.Enterprises)
		{
			// One child per enterprise, in input order; the group node itself gets a new random
			// Guid id on every construction, so it does not reuse another instance's id.
			Items = (from e in enterprises
					 select new EnterpriseTreeViewModel(e)).ToArray();
		}

		/// <summary>
			/// Инициализация экземпляра класса <see cref="EnterprisesTreeViewModel"/>
			/// </summary>
		public EnterprisesTreeViewModel()
		{
			// An empty array rather than null lets callers enumerate Items without a null check.
			Items = [];
		}
	}
	
	public class EnterpriseTreeViewModel : BaseEnterpriseTreeViewModel
	{
		public long EnterpriseId	{ get; set; }

		/// <summary>
		/// Delegates to the id and name constructor with the entity's values.
		/// </summary>
		public EnterpriseTreeViewModel(Enterprise enterprise)
			: this(enterprise.Id, enterprise.Name)
		{
		}

		public EnterpriseTreeViewModel(long enterpriseId, string enterpriseName)
			: base(enterpriseId, enterpriseName, ElementTypesOfEnterprise.Enterprise)
		{
			// EnterpriseId repeats the node id as a number.
			EnterpriseId = enterpriseId;
		}

		public EnterpriseTreeViewModel()
		{
		}
	}
	
	/// <summary>
	/// <see cref="BaseEnterpriseTreeViewModel"/> Объект определяющий список наладчиков оборудования
	/// </summary>
	public class EquipmentForemenTreeViewModel : EquipmentStaffsTreeViewModel
	{
		/// <summary>
		/// Fixed role for this group node; the identifier passed to the base is "equipmentForemen"
		/// plus the equipment id, e.g. "equipmentForemen12".
		/// </summary>
		public EquipmentStaffRole StaffType => EquipmentStaffRole.Foreman;

		/// <summary>
			/// Инициализация экземпляра класса <see cref="EquipmentForemenTreeViewModel"/>
			/// </summary>
		public EquipmentForemenTreeViewModel(Equipment equipment)
			: base(equipment, "equipmentForemen" + equipment.Id, ResourceManager.GetString("foremen"),
				   ElementTypesOfEnterprise.EquipmentForemen)
		{
		}
	}
	
	/// <summary>
	/// <see cref="BaseEnterpriseTreeViewModel"/> Объект определяющий список наладчиков станка
	/// </summary>
	public class EquipmentMechanicsTreeViewModel : EquipmentStaffsTreeViewModel
	{
		/// <summary>
		/// Fixed role for this group node; the identifier passed to the base is
		/// "equipmentMechanics" plus the equipment id, e.g. "equipmentMechanics12".
		/// </summary>
		public EquipmentStaffRole StaffType => EquipmentStaffRole.Mechanic;

		/// <summary>
			/// Инициализация экземпляра класса <see cref="EquipmentMechanicsTreeViewModel"/>
			/// </summary>
		public EquipmentMechanicsTreeViewModel(Equipment equipment)
			: base(equipment, "equipmentMechanics" + equipment.Id, ResourceManager.GetString("mechanics"),
				   ElementTypesOfEnterprise.EquipmentMechanics)
		{
		}
	}
	
	/// <summary>
	/// <see cref="BaseEnterpriseTreeViewModel"/> Объект определяющий модули оборудования
	/// </summary>
	public class EquipmentModulesTreeViewModel : BaseEnterpriseTreeViewModel
	{
		/// <summary>
			/// Идентификатор оборудования
			/// </summary>
		public long EquipmentId	{ get; set; }

		/// <summary>
			/// Инициализация экземпляра класса <see cref="EquipmentModulesTreeViewModel"/>
			/// </summary>
		public EquipmentModulesTreeViewModel(Equipment equipment, ILocalizationService localizer)
			: base("modules" + equipment.Id, localizer.Translate("modules"), ElementTypesOfEnterprise.Modules)
		{
			// The node id passed to the base is "modules" plus the equipment id, e.g. "modules12",
			// while EquipmentId keeps the plain numeric id.
			EquipmentId = equipment.Id;
		}
	}
	
	public class EquipmentModuleTreeViewModel : BaseEnterpriseTreeViewModel
	{
		public long EquipmentModuleId	{ get; set; }

		public long EquipmentId	{ get; set; }

		public long ServerId	{ get; set; }

		public string? ServerName	{ get; set; }

		public Guid DriverIdentifier	{ get; set; }

		public EquipmentModuleTreeViewModel(IEquipmentModuleBase equipmentModuleBase)
			: base(equipmentModuleBase.Id, equipmentModuleBase.Name, ElementTypesOfEnterprise.Module)
		{
			// EquipmentModuleId repeats the node id as a number; ServerId stays 0 and ServerName
			// null when the module has no server.
			EquipmentModuleId = equipmentModuleBase.Id;
			EquipmentId = equipmentModuleBase.Equipment.Id;
			if (equipmentModuleBase.Server != null)
			{
				ServerId = equipmentModuleBase.Server.Id;
				ServerName = equipmentModuleBase.Server.Name;
			}
			DriverIdentifier = equipmentModuleBase.DriverIdentifier;
		}
	}

	/// <summary>
	/// <see cref="BaseEnterpriseTreeViewModel"/> Объект определяющий список операторов оборудования
	/// </summary>
	public class EquipmentOperatorsTreeViewModel : EquipmentStaffsTreeViewModel
	{
		/// <summary>
		/// Fixed role for this group node; the identifier passed to the base is
		/// "equipmentOperators" plus the equipment id, e.g. "equipmentOperators12".
		/// </summary>
		public EquipmentStaffRole StaffType => EquipmentStaffRole.Operator;

		/// <summary>
			/// Инициализация экземпляра класса <see cref="EquipmentOperatorsTreeViewModel"/>
			/// </summary>
		public EquipmentOperatorsTreeViewModel(Equipment equipment)
			: base(equipment, "equipmentOperators" + equipment.Id, ResourceManager.GetString("operators"),
				   ElementTypesOfEnterprise.EquipmentOperators)
		{
		}
	}
	
	/// <summary>
	/// <see cref="EquipmentStaffTreeViewModel"/> Объект определяющий оператора станка
	/// </summary>
	public class EquipmentOperatorTreeViewModel : EquipmentStaffTreeViewModel
	{
		/// <summary>
			/// Инициализация экземпляра класса <see cref="EquipmentOperatorTreeViewModel"/>
			/// </summary>
		public EquipmentOperatorTreeViewModel(EquipmentStaffDto equipmentStaff)
			: base(equipmentStaff, EquipmentStaffRole.Operator)
		{
		}
	}
	
	/// <summary>
	/// <see cref="EquipmentStaffTreeViewModel"/> Объект определяющий наладчика оборудования
	/// </summary>
	public class EquipmentForemanTreeViewModel : EquipmentStaffTreeViewModel
	{
		/// <summary>
			/// Инициализация экземпляра класса <see cref="EquipmentForemanTreeViewModel"/>
			/// </summary>
		public EquipmentForemanTreeViewModel(EquipmentStaffDto equipmentStaff)
			: base(equipmentStaff, EquipmentStaffRole.Foreman)
		{
		}
	}
	
	/// <summary>
	/// <see cref="EquipmentStaffTreeViewModel"/> Объект определяющий наладчика станка
	/// </summary>
	public class EquipmentMechanicTreeViewModel : EquipmentStaffTreeViewModel
	{
		/// <summary>
			/// Инициализация экземпляра класса <see cref="EquipmentMechanicTreeViewModel"/>
			/// </summary>
		public EquipmentMechanicTreeViewModel(EquipmentStaffDto equipmentStaff)
			: base(equipmentStaff, EquipmentStaffRole.Mechanic)
		{
		}
	}
}
