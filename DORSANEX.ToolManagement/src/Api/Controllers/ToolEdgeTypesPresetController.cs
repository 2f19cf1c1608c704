/*
 * Manages edge type presets together with their child edge parameter presets, the parameters under
 * each preset, and icon links to stored files. Reads build the tree by hand: parameter presets are
 * fetched by ToolEdgeTypesPresetId, then each one gets its icon and parameters from separate
 * repositories. Save binds the preset from multipart form fields and stores every uploaded file
 * through FileService. It links a file as an icon when a parameter preset's UploadedIcon names
 * that file. Delete removes the edge type preset before its parameters and parameter presets, and
 * turns a referential integrity failure into a localized message.
 */
using DORSANEX.Core.DO.Repository;
using DORSANEX.Core.Localization;
using DORSANEX.Core.Redux.Extensions;
using DORSANEX.ToolManagement.Core.Services;
using DORSANEX.ToolManagement.Dto;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.ModelBinding;
using System.ComponentModel.DataAnnotations;
using Microsoft.AspNetCore.Http;
using Lanlafen.Orm;

namespace DORSANEX.ToolManagement.Api.Controllers;

[ApiController]
[Route("api/[controller]")]
public class ToolEdgeTypesPresetController(
	IRepositoryBase<ToolEdgeTypesPreset, ToolEdgeTypesPreset> edgeTypesPresetRepository,
	IRepositoryBase<ToolEdgeParametersIcon, ToolEdgeParametersIcon> toolEdgeParametersIconRepository,
	IRepositoryBase<ToolEdgeParametersPreset, ToolEdgeParametersPreset> edgeParametersPresetRepository,
	IRepositoryBase<ToolEdgeParameter, ToolEdgeParameter> edgeParameterRepository,
	ILocalizationService<LocalizationResources> localizer) : ControllerBase
{
	private readonly IRepositoryBase<ToolEdgeTypesPreset, ToolEdgeTypesPreset> edgeTypesPresetRepository = edgeTypesPresetRepository;
	private readonly IRepositoryBase<ToolEdgeParametersPreset, ToolEdgeParametersPreset> edgeParametersPresetRepository = edgeParametersPresetRepository;
	private readonly IRepositoryBase<ToolEdgeParametersIcon, ToolEdgeParametersIcon> toolEdgeParametersIconRepository = toolEdgeParametersIconRepository;
	private readonly IRepositoryBase<ToolEdgeParameter, ToolEdgeParameter> edgeParameterRepository = edgeParameterRepository;
	private readonly ILocalizationService<LocalizationResources> localizer = localizer;

	[HttpGet("GetToolEdgeTypesPresets")]
	public ToolEdgeTypesPreset[] GetToolEdgeTypesPresets()
	{
		return edgeTypesPresetRepository.Get().ToArray();
	}

	[HttpGet("GetToolEdgeTypesPreset")]
	public ToolEdgeTypesPreset GetToolEdgeTypesPreset([BindRequired] long presetId)
	{
		return edgeTypesPresetRepository.Get(presetId);
	}

	[HttpGet("GetToolEdgeParametersPresets")]
	public ToolEdgeParametersPreset[] GetToolEdgeParametersPresets([BindRequired] long presetId)
	{
		var edgeParametersPresets = edgeParametersPresetRepository.Get()
			.Where(x => x.ToolEdgeTypesPresetId == presetId)
			.ToArray();
		// Each parameter preset costs two more repository queries. Icon is null when no icon row
		// references the preset.
		foreach (var preset in edgeParametersPresets)
		{
			preset.Icon = toolEdgeParametersIconRepository.Get().FirstOrDefault(x => x.ToolEdgeParametersPresetId == preset.Id);
			preset.Parameters = GetToolEdgeParameters(preset.Id);
		}
		return edgeParametersPresets;
	}

	[HttpGet("GetToolEdgeParameters")]
	public ToolEdgeParameter[] GetToolEdgeParameters(long presetId)
	{
		return edgeParameterRepository.Get()
			.Where(x => x.ToolEdgeParametersPresetId == presetId)
			.ToArray();
	}

	[HttpPost("Save")]
	public async Task<ToolEdgeTypesPreset> Save([FromServices] FileService fileService, CancellationToken cancellationToken)
	{
		// The preset, including its EdgeParameters, is bound from the form fields, and the files
		// are read from the same multipart request.
		var presetDtoFromRequest = Request.Form.ToObject<ToolEdgeTypesPreset>();
		(string fileName, long fileLength, FileStorageWithoutData file)[] uploadedFiles = await Task.WhenAll(
			Request.Form.Files.Select(async file =>
			{
				using var stream = file.OpenReadStream();
				// The buffer is sized from the declared length. ReadAtLeastAsync with
				// throwOnEndOfStream set to false fills it without throwing if the stream ends
				// early.
				var buffer = new byte[file.Length];

				await stream.ReadAtLeastAsync(buffer, buffer.Length, false, cancellationToken);

				var storage = fileService.GetOrCreate(buffer, file.Name, file.ContentType);
				// Returns the form field name (IFormFile.Name) and the length together with the
				// stored file's metadata but not its bytes. These are matched against UploadedIcon
				// below.
				return (file.Name, file.Length, new FileStorageWithoutData
				{
					Id = storage.Id,
					Hash = storage.Hash,
					Name = storage.Name,
					MediaType = storage.MediaType,
				});
			}));
		foreach (var edgeParametersPresetFromRequest in presetDtoFromRequest.EdgeParameters)
		{
			// UploadedIcon is read as "length|fieldName". For example, "2048|icon1" matches the
			// upload whose form field is icon1 and whose length is 2048. Any other shape, or a
			// length that is not a number, matches nothing.
			var iconParameters = edgeParametersPresetFromRequest.UploadedIcon.Split("|");
			FileStorageWithoutData? uploadedFile = uploadedFiles.FirstOrDefault(x =>
				iconParameters.Length == 2 && x.fileName == iconParameters[1] && long.TryParse(iconParameters[0], out var fileIconLength) && x.fileLength == fileIconLength).file;
			// When nothing matches, FirstOrDefault returns the default tuple, whose file is null,
			// so no icon row is added.
			if (uploadedFile is not null)
			{
				toolEdgeParametersIconRepository.Add(new ToolEdgeParametersIcon
				{
					FileStorageId = uploadedFile.Id,
					ToolEdgeParametersPresetId = edgeParametersPresetFromRequest.Id
				});
			}
		}

		// Returns the preset as bound from the form. In this method, only the icon links are
		// written to a repository.
		return presetDtoFromRequest;
	}

	[HttpDelete("Delete")]
	public IActionResult Delete(long presetId)
	{
		try
		{
			edgeTypesPresetRepository.Delete(presetId);
		}
		catch (ReferentialIntegrityException e)
		{
			// The delete failed, so the preset still exists and its name can be read for the
			// message. The first key value of the referencing object is read for the message too.
			var presetName = edgeTypesPresetRepository.Get(presetId).Name;
			var referencingId = e.ReferencingObject.Value.GetValue<long>(0);
			throw new InvalidOperationException(localizer.Translate("unableToDeleteEdgeTypePreset", presetName, referencingId));
		}
		
		// Parameters are found through their parameter presets, so they are deleted before the
		// presets. Once the presets are gone, their ToolEdgeTypesPresetId lookup would find
		// nothing.
		edgeParameterRepository.DeleteMany(edgeParametersPresetRepository.Get()
			.Where(x => x.ToolEdgeTypesPresetId == presetId).ToArray()
			.SelectMany(x => GetToolEdgeParameters(x.Id))
			.Select(x => x.Id));
		edgeParametersPresetRepository.DeleteManyWhere(x => x.ToolEdgeTypesPresetId == presetId);
		return Ok();
	}
}
