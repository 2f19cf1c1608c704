/*
 * Records a tool measurement and reads its stored values back with field names. AddMeasure walks
 * from the tool to its tool type and then to that type's measuring preset, and loads the preset's
 * fields. It then adds one ToolMeasure header, timestamped by the injected provider, and one
 * ToolMeasureField row per submitted value. GetFields reads the value rows of one measure and
 * pairs each with its field's name.
 */
using DORSANEX.Core.DO.Repository;
using DORSANEX.Core.Services;
using DORSANEX.ToolManagement.Core.Models;
using DORSANEX.ToolManagement.Dto;
using System;
using System.Linq;
using Lanlafen.Orm;

namespace DORSANEX.ToolManagement.Core.Services
{
	public class ToolMeasureService
	{
		private readonly IRepositoryBase<Tool, Tool> toolRepository;
		private readonly IRepositoryBase<ToolType, ToolType> toolTypeRepository;
		private readonly IRepositoryBase<MeasuringPreset, MeasuringPreset> measuringPresetRepository;
		private readonly IRepositoryBase<MeasuringField, MeasuringField> measuringFieldRepository;
		private readonly IRepositoryBase<ToolMeasure, ToolMeasure> toolMeasureRepository;
		private readonly IRepositoryBase<ToolMeasureField, ToolMeasureField> toolMeasureFieldRepository;
		private readonly IDateTimeOffsetProvider dateTimeOffsetProvider;

		public ToolMeasureService(IRepositoryBase<Tool, Tool> toolRepository, IRepositoryBase<ToolType, ToolType> toolTypeRepository, IRepositoryBase<MeasuringPreset, MeasuringPreset> measuringPresetRepository, IRepositoryBase<MeasuringField, MeasuringField> measuringFieldRepository, IRepositoryBase<ToolMeasure, ToolMeasure> toolMeasureRepository, IRepositoryBase<ToolMeasureField, ToolMeasureField> toolMeasureFieldRepository, IDateTimeOffsetProvider dateTimeOffsetProvider)
		{
			this.toolRepository = toolRepository;
			this.toolTypeRepository = toolTypeRepository;
			this.measuringPresetRepository = measuringPresetRepository;
			this.measuringFieldRepository = measuringFieldRepository;
			this.toolMeasureRepository = toolMeasureRepository;
			this.toolMeasureFieldRepository = toolMeasureFieldRepository;
			this.dateTimeOffsetProvider = dateTimeOffsetProvider;
		}

		public void AddMeasure(ToolMeasureDto toolMeasureDto, long userId)
		{
			var toolD = toolRepository.Get(toolMeasureDto.ToolId);
			var toolTypeD = toolTypeRepository.Get(toolD.ToolTypeId);
			// A tool whose type has no measuring preset cannot be measured, so the method throws
			// before anything is added.
			if (!toolTypeD.MeasuringPresetId.HasValue)
			{
				throw new InvalidOperationException();
			}
			var measuringPresetD = measuringPresetRepository.Get(toolTypeD.MeasuringPresetId.Value);
			// Only fields of this preset are keyed by Id, so a field Id from another preset counts
			// as unknown in the loop below.
			var measuringFieldDictD = measuringFieldRepository.Get().Where(x => x.MeasuringPresetId == measuringPresetD.Id).ToDictionary(x => x.Id);
			// The header is added first because the Id of the entity Add returns becomes the
			// ToolMeasureId on every field row.
			var toolMeasureD = toolMeasureRepository.Add(new ToolMeasure
			{
				ToolId = toolD.Id,
				UserId = userId,
				MeasuringPresetId = measuringPresetD.Id,
				Timestamp = dateTimeOffsetProvider.Now,
			});
			// An empty Fields collection leaves a header with no values. Nothing here checks for a
			// repeated MeasuringFieldId, so the same field can be stored twice.
			foreach (var toolMeasureFieldDto in toolMeasureDto.Fields)
			{
				if (!measuringFieldDictD.ContainsKey(toolMeasureFieldDto.MeasuringFieldId))
				{
					throw new InvalidOperationException();
				}
				toolMeasureFieldRepository.Add(new ToolMeasureField 
				{
					MeasuringFieldId = toolMeasureFieldDto.MeasuringFieldId,
					ToolMeasureId = toolMeasureD.Id,
					Value = toolMeasureFieldDto.Value,
				});
			}
		}

		public ToolMeasureFieldWithName[] GetFields(long toolMeasureId)
		{
			// Rows are filtered to this measure and joined from their MeasuringFieldId to the
			// field's Id, so FieldName comes from the MeasuringField row.
			return toolMeasureFieldRepository.Get().Where(x => x.ToolMeasureId == toolMeasureId).LeftJoin(measuringFieldRepository.Get(), x => x.MeasuringFieldId, y => y.Id, (x, y) => new ToolMeasureFieldWithName 
			{
				Id = x.Id,
				MeasuringFieldId = x.MeasuringFieldId,
				FieldName = y.Name,
				ToolMeasureId = x.ToolMeasureId,
				Value = x.Value,
			}).ToArray();
		}
	}
}
