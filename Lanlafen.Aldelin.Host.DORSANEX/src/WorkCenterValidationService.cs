/*
 * Checks a control program on a work center and folds the per-program results into one work-center
 * result. One entry point finds the center by name and takes the active version of a named
 * program. The other finds the center by id and reads the open processing record for a machine
 * channel. Either path gathers subprogram names and candidate versions for
 * ControlProgramValidationService, then merges its results into one Result with a localized
 * description. A failed lookup returns early with Unknown and a specific ResultType.
 */
using DORSANEX.Core.Localization;
using DORSANEX.Core.Services;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Проверка управляющих программ на рабочих центрах
/// </summary>
public class WorkCenterValidationService
{
	/// <summary>
	/// Запустить проверки управляющих программ на рабочих центрах
	/// </summary>
	/// <param name="validationModel">Модель проверки управляющей программы</param>
	/// <param name="cancellationToken">Токен отмены действия</param>
	/// <returns>Результат проверки для рабочего центра</returns>
	public WorkCenterValidationResult Validate(ValidationModel validationModel, CancellationToken cancellationToken = default)
	{
		// SingleOrDefault matches by name, so if several Equipment rows share the name the query
		// throws instead of picking one.
		Equipment workCenter = Query.All<Equipment>()
			.SingleOrDefault(item => item.Name == validationModel.WorkCenterName);

		// When no center matches, the result carries only the requested name, with no Id and no
		// program results.
		if (workCenter == null)
		{
			return new WorkCenterValidationResult
			{
				Timestamp = timeProvider.Now,
				WorkCenter = new IdNameModel
				{
					Name = validationModel.WorkCenterName
				},
				ControlProgramValidationResults = Array.Empty<ControlProgramValidationResult>(),
				Result = ValidationResult.Unknown,
				ResultType = ValidationResultType.UnableToFindSpecifiedWorkCenter,
				Description = localizer.Translate("unableToFindSpecifiedWorkCenter")
			};
		}

		// Only a version with Active status for the named program qualifies. With no ordering,
		// FirstOrDefault takes whichever match the query yields first.
		VersionOfControlProgram activeVersion = Query.All<VersionOfControlProgram>()
			.FirstOrDefault(version => version.VersionStatus == Status.Active && version.ControlProgram.Name == validationModel.ControlProgramName);

		if (activeVersion == null)
		{
			return new WorkCenterValidationResult
			{
				Timestamp = timeProvider.Now,
				WorkCenter = new IdNameModel
				{
					Id = workCenter.Id,
					Name = workCenter.Name
				},
				ControlProgramValidationResults = Array.Empty<ControlProgramValidationResult>(),
				Result = ValidationResult.Unknown,
				ResultType = ValidationResultType.UnableToFindActiveControlProgram,
				Description = localizer.Translate("unableToFindCurrentControlProgramForWorkcenter")
			};
		}

		// The active version becomes the only candidate version handed to the program validator.
		IdNameModel[] suitableVersions = new[]
		{
			new IdNameModel
			{
				Id = activeVersion.Id,
				Name = activeVersion.Name
			}
		};

		// Collects the names of every subprogram linked to the active version.
		string[] subPrograms = Query.All<SubprogramToControlProgramVersionLink>()
			.Where(link => link.VersionOfControlProgram.Id == activeVersion.Id)
			.Select(link => link.Subprogram.Name)
			.ToArray();

		// Unlike the channel path, this call also passes the parameter sets from the request.
		ControlProgramValidationResult[] controlProgramValidationResults = controlProgramValidationService.Validate(workCenter.Id, validationModel.ControlProgramName,
			suitableVersions, subPrograms, cancellationToken, validationModel.ParameterSets);

		ControlProgramValidationResult[] validationResults = controlProgramValidationResults;
		// An empty result list gives Unknown, and any Unknown gives Unknown. Otherwise any Invalid
		// gives Invalid, else Valid. For example, Valid plus Invalid gives Invalid.
		var result = ValidationHelper.GetValidationResult(validationResults);
		// Only Valid gets the localized success text. Invalid and Unknown yield an empty string.
		var description = ValidationHelper.GetCommonValidationResultMessage(result, localizer);

		return new WorkCenterValidationResult
		{
			Timestamp = timeProvider.Now,
			WorkCenter = new()
			{
				Id = workCenter.Id,
				Name = workCenter.Name
			},
			ControlProgramValidationResults = controlProgramValidationResults,
			Result = result,
			ResultType = ValidationResultType.Normal,
			Description = description
		};
	}

	/// <summary>
	/// Провести проверки управляющих программ по активной версии на рабочем центре
	/// </summary>
	/// <param name="workCenterId">Идентификатор рабочего центра</param>
	/// <param name="channel">Канал станка</param>
	/// <param name="cancellationToken">Токен отмены действия</param>
	/// <returns>Результат проверки для рабочего центра</returns>
	public WorkCenterValidationResult Validate(long workCenterId, int channel, CancellationToken cancellationToken = default)
	{
		// Looks the center up by primary key. When it is missing, the result names it as "[ID: n]"
		// from the requested id.
		Equipment workCenter = Query.SingleOrDefault<Equipment>(workCenterId);

		if (workCenter == null)
		{
			return new WorkCenterValidationResult
			{
				Timestamp = timeProvider.Now,
				WorkCenter = new IdNameModel
				{
					Name = $"[ID: {workCenterId}]"
				},
				ControlProgramValidationResults = Array.Empty<ControlProgramValidationResult>(),
				Result = ValidationResult.Unknown,
				ResultType = ValidationResultType.UnableToFindSpecifiedWorkCenter,
				Description = localizer.Translate("unableToFindSpecifiedWorkCenter")
			};
		}

		// The current program is a processing record with no EndDate for this center's driver and
		// the given channel. With no ordering, the first match yielded is used.
		ProcessingProgramRecord currentProgramRecord = Query.All<ProcessingProgramRecord>()
			.Where(record => record.EndDate == null
				&& record.DriverIdentifier == workCenter.DriverIdentifier
				&& record.Number == channel)
			.FirstOrDefault();

		if (currentProgramRecord == null)
		{
			return new WorkCenterValidationResult
			{
				Timestamp = timeProvider.Now,
				WorkCenter = new IdNameModel
				{
					Id = workCenter.Id,
					Name = workCenter.Name
				},
				ControlProgramValidationResults = Array.Empty<ControlProgramValidationResult>(),
				Result = ValidationResult.Unknown,
				ResultType = ValidationResultType.UnableToFindActiveControlProgram,
				Description = localizer.Translate("unableToFindCurrentControlProgramForWorkcenter")
			};
		}

		// Candidate versions are the record's suitable versions plus its own version. Union drops
		// duplicates, so a version in both appears once.
		IQueryable<VersionOfControlProgram> availableVersions = currentProgramRecord.SuitableVersionsOfControlProgram
			.Union(new[] { currentProgramRecord.VersionOfControlProgram });

		IdNameModel[] suitableVersions = availableVersions
			.Where(version => version != null)
			.Select(version => new IdNameModel
			{
				Id = version.Id,
				Name = version.Name
			})
			.ToArray();

		// Takes every open subprogram record for the center's driver, without limiting it to the
		// channel or the chosen version.
		string[] subPrograms = Query.All<SubProgramRecord>()
			.Where(record => record.EndDate == null
				&& record.DriverIdentifier == workCenter.DriverIdentifier)
			.Select(x => x.SubProgram)
			.ToArray();

		// The main program name comes from the processing record, and no parameter sets are passed
		// on this path.
		ControlProgramValidationResult[] controlProgramValidationResults = controlProgramValidationService
			.Validate(workCenterId, currentProgramRecord.MainProgram, suitableVersions, subPrograms, cancellationToken);

		var result = ValidationHelper.GetValidationResult(controlProgramValidationResults);
		var description = ValidationHelper.GetCommonValidationResultMessage(result, localizer);

		return new WorkCenterValidationResult
		{
			Timestamp = timeProvider.Now,
			WorkCenter = new IdNameModel
			{
				Id = workCenter.Id,
				Name = workCenter.Name
			},
			ControlProgramValidationResults = controlProgramValidationResults,
			Result = result,
			ResultType = ValidationResultType.Normal,
			Description = description
		};
	}

	/// <summary>
	/// Инициализация экземпляра <see cref="WorkCenterValidationService"/>
	/// </summary>
	/// <param name="controlProgramValidationService">Сервис для проверки управляющим программ</param>
	/// <param name="timeProvider">Провайдер для текущего времни</param>
	/// <param name="localizer">Сервис локализации</param>
	public WorkCenterValidationService( ControlProgramValidationService controlProgramValidationService,
		IDateTimeOffsetProvider timeProvider, 
		ILocalizationService<LocalizationResources> localizer)
	{
		this.controlProgramValidationService = controlProgramValidationService;
		this.timeProvider = timeProvider;
		this.localizer = localizer;
	}

	private readonly ControlProgramValidationService controlProgramValidationService;
	private readonly IDateTimeOffsetProvider timeProvider;
	private readonly ILocalizationService<LocalizationResources> localizer;
}
