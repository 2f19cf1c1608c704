using DORSANEX.Core.DO.Context;
using DORSANEX.Core.Localization;
using DORSANEX.Core.Services;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Проверка набора параметров сразу на всех рабочих центрах, с которыми он связан
/// </summary>
public class BulkParameterSetValidationService
{
	/// <summary>
	/// Проверить набор параметров на рабочем центре контекста, а без него - на каждом связанном с набором рабочем центре
	/// </summary>
	/// <param name="parameterSetId">Идентификатор набора параметров</param>
	/// <param name="context">Связь набора с версией УП или подпрограммой и рабочий центр</param>
	/// <param name="cancellationToken">Токен отмены действия</param>
	/// <returns>Результат проверки для каждого рабочего центра</returns>
	public WorkCenterValidationResult[] Validate(long parameterSetId, ParameterSetContext context, CancellationToken cancellationToken)
	{
		context ??= new ParameterSetContext();

		IdNameModel[] workCenters = context.WorkCenterId.HasValue
			? new[] { GetWorkCenter(context.WorkCenterId.Value) }
			: parameterSetService.GetLinkedWorkCenters(parameterSetId);

		var (controlProgram, subprograms) = GetControlProgram(context);

		return workCenters
			.Select(workCenter =>
			{
				cancellationToken.ThrowIfCancellationRequested();

				var workCenterContext = new ParameterSetContext
				{
					ControlProgramVersionLinkId = context.ControlProgramVersionLinkId,
					SubprogramLinkId = context.SubprogramLinkId,
					WorkCenterId = workCenter.Id
				};
				ParameterSetValidationResult parameterSetResult = parameterSetValidationService.Validate(parameterSetId, workCenterContext, cancellationToken);

				var controlProgramResult = new ControlProgramValidationResult
				{
					ControlProgram = controlProgram,
					Subprograms = subprograms,
					ParameterSetValidationResults = new[] { parameterSetResult },
					Result = parameterSetResult.Result,
					ResultType = ValidationResultType.Normal,
					Description = parameterSetResult.Description
				};

				return new WorkCenterValidationResult
				{
					Timestamp = timeProvider.Now,
					WorkCenter = workCenter,
					ControlProgramValidationResults = new[] { controlProgramResult },
					Result = parameterSetResult.Result,
					ResultType = ValidationResultType.Normal,
					Description = ValidationHelper.GetCommonValidationResultMessage(parameterSetResult.Result, localizer)
				};
			})
			.ToArray();
	}

	private IdNameModel GetWorkCenter(long workCenterId)
	{
		Equipment workCenter = dbContext.Session.Query.Single<Equipment>(workCenterId);
		return new IdNameModel { Id = workCenter.Id, Name = workCenter.Name };
	}

	/// <summary>
	/// Имя УП (с версией, как у <see cref="ControlProgramValidationService"/>) и подпрограмма, к которым набор привязан в контексте
	/// </summary>
	private (string ControlProgram, string[] Subprograms) GetControlProgram(ParameterSetContext context)
	{
		if (context.SubprogramLinkId.HasValue)
		{
			var link = dbContext.Session.Query.All<SubprogramToParametersSetLink>()
				.Where(item => item.Id == context.SubprogramLinkId.Value)
				.Select(item => new
				{
					ProgramName = item.SubprogramLink.VersionOfControlProgram.ControlProgram.Name,
					VersionName = item.SubprogramLink.VersionOfControlProgram.Name,
					SubprogramName = item.SubprogramLink.Subprogram.Name
				})
				.SingleOrDefault();
			if (link != null)
			{
				return ($"{link.ProgramName}, version {link.VersionName}", new[] { link.SubprogramName });
			}
		}

		if (context.ControlProgramVersionLinkId.HasValue)
		{
			var link = dbContext.Session.Query.All<VersionOfControlProgramToParametersSetLink>()
				.Where(item => item.Id == context.ControlProgramVersionLinkId.Value)
				.Select(item => new
				{
					ProgramName = item.VersionOfControlProgram.ControlProgram.Name,
					VersionName = item.VersionOfControlProgram.Name
				})
				.SingleOrDefault();
			if (link != null)
			{
				return ($"{link.ProgramName}, version {link.VersionName}", Array.Empty<string>());
			}
		}

		return (string.Empty, Array.Empty<string>());
	}

	/// <summary>
	/// Инициализация экземпляра <see cref="BulkParameterSetValidationService"/>
	/// </summary>
	public BulkParameterSetValidationService(IDatabaseContext dbContext,
		IParameterSetService parameterSetService,
		ParameterSetValidationService parameterSetValidationService,
		IDateTimeOffsetProvider timeProvider,
		ILocalizationService<LocalizationResources> localizer)
	{
		this.dbContext = dbContext;
		this.parameterSetService = parameterSetService;
		this.parameterSetValidationService = parameterSetValidationService;
		this.timeProvider = timeProvider;
		this.localizer = localizer;
	}

	private readonly IDatabaseContext dbContext;
	private readonly IParameterSetService parameterSetService;
	private readonly ParameterSetValidationService parameterSetValidationService;
	private readonly IDateTimeOffsetProvider timeProvider;
	private readonly ILocalizationService<LocalizationResources> localizer;
}
