/*
 * Converts job-analysis domain objects (job outputs, quantities, component consumption, shifts,
 * run and suspend periods, tickets and their stages, operation runs, input items) into detail and
 * period models. The constructor builds the AutoMapper configuration through
 * BuildMapConfiguration, validates it and keeps the resulting mapper in a single field that every
 * other member reads. Map first passes the requested type pair through EnsureCanMap, which asks
 * CanMap to scan the registered type maps, and only then hands the object to AutoMapper.
 * GetMapConfiguration exposes the same configuration to callers.
 */
using System.Linq.Expressions;
using AutoMapper;
using AutoMapper.Internal;
using Lanlafen.DORSANEX.Host;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Aldelin.Host.DORSANEX.JobAnalyse;

namespace Lanlafen.Aldelin.Host.DORSANEX.Analitycs;

/// <summary>
/// Holds a fixed set of type maps built once in the constructor; Map only accepts
/// source/destination pairs that were registered there, checked by exact type.
/// </summary>
public class JobAnalyseMapper : IMapperBase
{
	/// <summary>
	/// Assigned only in the constructor, so every member sees the same configured mapper for the
	/// instance's lifetime.
	/// </summary>
	private IMapper mapper;

	/// <summary>
	/// Walks every registered type map on each call, so each Map call pays this scan before any
	/// mapping happens.
	/// </summary>
	public bool CanMap(Type sourceType, Type destinationType)
	{
		// Matches exact types only, so a derived source type (for example a subclass of
		// JobOperationRun) or an interface destination reports false even if AutoMapper could map
		// it.
		return mapper.ConfigurationProvider.Internal().GetAllTypeMaps()
			.Where(m => m.SourceType == sourceType)
			.Where(m => m.DestinationType == destinationType)
			.Any();
	}

	private void EnsureCanMap(Type sourceType, Type destinationType)
	{
		// Fails fast with both type names, so an unregistered pair never reaches AutoMapper.
		if (!CanMap(sourceType, destinationType))
		{
			// Uses the short Name, so two types with the same name in different namespaces give
			// the same message.
			throw new InvalidOperationException($"Mapper can't map from type '{sourceType.Name}' to type '{destinationType.Name}'");
		}
	}

	/// <summary>
	/// AssertConfigurationIsValid in the constructor requires every destination member to be mapped
	/// or ignored, so the Ignore calls are what let validation pass; ignored members keep their
	/// default values after mapping.
	/// </summary>
	private void BuildMapConfiguration(IMapperConfigurationExpression cfg)
	{
		cfg.CreateMap<OperatorEquipmentJobOutput, JobOutputDetail>()
			.ForMember(x => x.Timestamp, p => p.MapFrom(x => x.Timestamp))
			.ForMember(x => x.Comment, p => p.MapFrom(x => x.Comment))
			.ForMember(x => x.Quantity, p => p.MapFrom(x => x.Quantity))
			.ForMember(x => x.OperatorName, p => p.MapFrom(x => x.Operator.DisplayName))
			.ForMember(x => x.ComponentConsumption, p => p.Ignore())
			.ForMember(x => x.ForemanName, p => p.Ignore())
			.ForMember(x => x.ShiftName, p => p.Ignore());
		
		cfg.CreateMap<QuantityField, QuantityModel>()
			.ForMember(x => x.Accepted, r => r.MapFrom(x => x.Accepted))
			.ForMember(x => x.Rejected, r => r.MapFrom(x => x.Rejected))
			.ForMember(x => x.Undefined, r => r.MapFrom(x => x.Undefined));
		
		cfg.CreateMap<ComponentConsumption, ComponentConsumptionDetail>()
			.ForMember(x => x.JobOutputId, p => p.MapFrom(x => x.Owner.Id))
			.ForMember(x => x.Component, p => p.MapFrom(x => x.Component.Name))
			.ForMember(x => x.Batch, p => p.MapFrom(x => x.Batch))
			.ForMember(x => x.Quantity, p => p.MapFrom(x => x.Quantity));

		cfg.CreateMap<ForemanShift, ForemanPeriod>()
			.ForMember(x => x.Id, p => p.MapFrom(x => x.Id))
			.ForMember(x => x.Start, p => p.MapFrom(x => x.Start))
			.ForMember(x => x.End, p => p.MapFrom(x => x.End))
			.ForMember(x => x.ForemanName, p => p.MapFrom(x => x.Foreman.DisplayName));
		
		cfg.CreateMap<PersonalShift, OperatorPeriod>()
			.ForMember(x => x.Id, p => p.MapFrom(x => x.Id))
			.ForMember(x => x.Start, p => p.MapFrom(x => x.Start))
			.ForMember(x => x.End, p => p.MapFrom(x => x.End))
			.ForMember(x => x.OperatorName, p => p.MapFrom(x => x.Employee.DisplayName));
		
		cfg.CreateMap<JobRunPeriod, SuspendPeriod>()
			.ForMember(x => x.Id, p => p.MapFrom(x => x.Id))
			.ForMember(x => x.Start, p => p.MapFrom(x => x.Start))
			.ForMember(x => x.End, p => p.MapFrom(x => x.End))
			.ForMember(x => x.StartOperatorName, p => p.MapFrom(x => x.StartOperator.DisplayName))
			.ForMember(x => x.SuspendReason, p => p.MapFrom(x => x.OperationRunSuspendReason.Name))
			.ForMember(x => x.Comment, p => p.MapFrom(x => x.OperationRunSuspendComment));
		
		// Name joins three levels with a space, backslash, space between them; for example group
		// "A", source "B" and type "C" give "A \ B \ C".
		cfg.CreateMap<Ticket, TicketPeriod>()
			.ForMember(x => x.Id, p => p.MapFrom(x => x.Id))
			.ForMember(x => x.Start, p => p.MapFrom(x => x.StartDate))
			.ForMember(x => x.End, p => p.MapFrom(x => x.EndDate))
			.ForMember(x => x.Name, p => p.MapFrom(x => x.TicketType.TicketSource.TicketGroup.Name + " \\ " + x.TicketType.TicketSource.Name + " \\ " + x.TicketType.Name))
			.ForMember(x => x.AuthorName, p => p.MapFrom(x => x.Author.DisplayName))
			.ForMember(x => x.StageType, p => p.MapFrom(x => x.CurrentStageRecord.StageType));
		
		cfg.CreateMap<TicketStageRecord, TicketStagePeriod>()
			.ForMember(x => x.Id, p => p.MapFrom(x => x.Id))
			.ForMember(x => x.Start, p => p.MapFrom(x => x.StartDate))
			.ForMember(x => x.End, p => p.MapFrom(x => x.EndDate))
			.ForMember(x => x.UserName, p => p.MapFrom(x => x.Creator.DisplayName))
			.ForMember(x => x.StageType, p => p.MapFrom(x => x.StageType));
		
		// CycleNumber is null when there is no CycleRun, otherwise its Order, for example 3.
		// OperationCategory tests the runtime run type in order and takes the first match, so any
		// other subtype gets Undefined.
		cfg.CreateMap<JobOperationRun, JobOperationRunPeriod>()
			.ForMember(x => x.Id, p => p.MapFrom(x => x.Id))
			.ForMember(x => x.Start, p => p.MapFrom(x => x.StartTime))
			.ForMember(x => x.End, p => p.MapFrom(x => x.EndTime))
			.ForMember(x => x.StartOperatorName, p => p.MapFrom(x => x.StartOperator.DisplayName))
			.ForMember(x => x.PlannedDurationString, p => p.MapFrom(x => x.TechnologyOperation.Duration.ToString()))
			.ForMember(x => x.CycleNumber, p => p.MapFrom(x => x.CycleRun != null ? (int?)x.CycleRun.Order : null))
			.ForMember(x => x.OperationType, p => p.MapFrom(x => x.TechnologyOperation.Type))
			.ForMember(x => x.OperationName, p => p.MapFrom(x => x.TechnologyOperation.Name))
			.ForMember(x => x.OvertimeReasonName, p => p.MapFrom(x => x.OvertimeReason.Name))
			.ForMember(x => x.OvertimeReasonColor, p => p.MapFrom(x => x.OvertimeReason.Color))
			.ForMember(x => x.OperationCategory, p => p.MapFrom(x => x is TextJobTechnologyOperationRun ? TechnologyOperationCategory.Text
			: x is DataInputJobTechnologyOperationRun ? TechnologyOperationCategory.DataInput
			: x is NcProgramJobTechnologyOperationRun ? TechnologyOperationCategory.NcProgram
			: x is QualityControlJobTechnologyOperationRun ? TechnologyOperationCategory.QualityControl
			: TechnologyOperationCategory.Undefined))
			.ForMember(x => x.ActualDuration, x => x.Ignore())
			.ForMember(x => x.NcProgram, x => x.Ignore());



		// IndicatorName is set only for indicator-based fields: it takes the first equipment
		// indicator whose Equipment equals the job's equipment by ==, and any other field kind
		// gives null.
		cfg.CreateMap<DataInputItem, JobOperationRunInputField>()
			.ForMember(x => x.Id, p => p.MapFrom(x => x.Id))
			.ForMember(x => x.Name, p => p.MapFrom(x => x.Field.Name))
			.ForMember(x => x.Value, p => p.MapFrom(x => x.Value))
			.ForMember(x => x.IndicatorName, p => p.MapFrom(x => x.Field is TechnologyOperationInputFieldFromIndicator ? (x.Field as
			TechnologyOperationInputFieldFromIndicator).EquipmentIndicators.FirstOrDefault(i => i.Equipment == x.
			DataInputJobTechnologyOperationRun.Job.Equipment).Indicator.Name : null));
	}

	/// <summary>
	/// Returns the provider of the mapper built in the constructor, so callers share its validated
	/// maps rather than a copy.
	/// </summary>
	public AutoMapper.IConfigurationProvider GetMapConfiguration()
	{
		return mapper.ConfigurationProvider;
	}

	public TResult Map<T, TResult>(T component)
	{
		// The check uses the compile-time T. For example, Map<JobOperationRun,
		// JobOperationRunPeriod> with a TextJobTechnologyOperationRun passes, because only T is
		// compared.
		EnsureCanMap(typeof(T), typeof(TResult));
		// Passes the runtime object, so the map chosen follows the object's own type rather than
		// T.
		return mapper.Map<TResult>(component);
	}

	/// <summary>
	/// Validation runs before the mapper exists, so adding a destination property without a
	/// ForMember or Ignore makes construction throw.
	/// </summary>
	public JobAnalyseMapper()
	{
		// Configure mapper
		var config = new MapperConfiguration(c => BuildMapConfiguration(c));

		// Verify mapper configuration
		config.AssertConfigurationIsValid();

		// Mapper instance
		mapper = config.CreateMapper();
	}
}
