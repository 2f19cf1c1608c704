/*
 * Saves and loads measuring presets together with their fields and each field's tool-symbol
 * associations, using three repositories passed to the constructor. Save writes the preset, then
 * matches the stored fields against the DTO by id, and for each existing field matches its
 * associations the same way. Get builds the DTO by left-joining fields to associations and
 * grouping the rows per field. Delete passes the id to the preset repository alone.
 */
using System;
using System.Linq;
using DORSANEX.Core.DO.Repository;
using DORSANEX.ToolManagement.Core.Models;
using DORSANEX.ToolManagement.Dto;
using Lanlafen.Orm;

namespace DORSANEX.ToolManagement.Core.Services;

public class MeasuringPresetService
{
	private readonly IRepositoryBase<MeasuringPreset, MeasuringPreset> measuringPresetRepository;
	private readonly IRepositoryBase<MeasuringField, MeasuringField> measuringFieldRepository;
	private readonly IRepositoryBase<MeasuringFieldToolSymbolAssociation, MeasuringFieldToolSymbolAssociation> associationRepository;

	public MeasuringPresetService(IRepositoryBase<MeasuringPreset, MeasuringPreset> measuringPresetRepository,
								  IRepositoryBase<MeasuringField, MeasuringField> measuringFieldRepository,
								  IRepositoryBase<MeasuringFieldToolSymbolAssociation, MeasuringFieldToolSymbolAssociation> associationRepository)
	{
		this.measuringPresetRepository = measuringPresetRepository;
		this.measuringFieldRepository = measuringFieldRepository;
		this.associationRepository = associationRepository;
	}

	public MeasuringPreset Save(MeasuringPresetDto dto)
	{
		// An Id of 0 marks a new preset. The Id of the row returned by Add or Update is the one
		// every later field and lookup is keyed on.
		var measuringPreset = dto.Id == 0
			                      ? measuringPresetRepository.Add(new DORSANEX.ToolManagement.Dto.MeasuringPreset { Name = dto.Name })
			                      : measuringPresetRepository.Update(new DORSANEX.ToolManagement.Dto.MeasuringPreset { Id = dto.Id, Name = dto.Name });

		var fieldIds = dto.Fields.Select(x => x.Id)
						 .ToArray();
		// Stored fields of this preset whose id is not in the DTO are deleted. For example, stored
		// ids 1, 2 and 3 with DTO ids 2 and 0 delete 1 and 3. The 0 of a new field matches no
		// stored id.
		var existingIds = measuringFieldRepository.Get()
					 .Where(x => x.MeasuringPresetId == measuringPreset.Id)
					 .Select(x => x.Id);

		foreach (var id in existingIds.Where(x => !fieldIds.Contains(x)))
		{
			measuringFieldRepository.Delete(id);
		}

		foreach (var field in dto.Fields)
		{
			if (field.Id == 0)
			{
				var target = measuringFieldRepository.Add(new DORSANEX.ToolManagement.Dto.MeasuringField
				{
					MeasuringPresetId = measuringPreset.Id,
					Name = field.Name
				});

				// A field just added cannot have stored associations yet, so each of its
				// associations is added against the new field's Id.
				foreach (var association in field.Associations)
				{
					associationRepository.Add(new DORSANEX.ToolManagement.Dto.MeasuringFieldToolSymbolAssociation
					{
						MeasuringFieldId = target.Id,
						ToolSymbolId = association.ToolSymbolId,
						ToolSymbolsPresetId = association.ToolSymbolsPresetId
					});
				}
			}
			else
			{
				measuringFieldRepository.Update(field);

				var existingAssociations = associationRepository.Get()
														.Where(x => x.MeasuringFieldId == field.Id)
														.ToArray();
				var associationsDtoIds = field.Associations.Select(x => x.Id)
											 .ToArray();
				// The same id matching as for fields applies here: stored associations missing
				// from the DTO are deleted, those with Id 0 are added, and the rest are updated.
				foreach (var association in existingAssociations.Where(x => !associationsDtoIds.Contains(x.Id)))
				{
					associationRepository.Delete(association.Id);
				}

				foreach (var association in field.Associations)
				{
					if (association.Id == 0)
					{
						associationRepository.Add(new DORSANEX.ToolManagement.Dto.MeasuringFieldToolSymbolAssociation
						{
							MeasuringFieldId = field.Id,
							ToolSymbolId = association.ToolSymbolId,
							ToolSymbolsPresetId = association.ToolSymbolsPresetId
						});
					}
					else
					{
						associationRepository.Update(association);
					}
				}
			}
		}

		// The preset is read back by Id instead of returning the Add or Update result.
		return measuringPresetRepository.Get(measuringPreset.Id);
	}

	public MeasuringPresetDto Get(long measuringPresetId)
	{
		// Grouping by field gathers each field's joined association rows. Entries with Id 0 are
		// then filtered out of Associations.
		var join = measuringFieldRepository.Get()
									.Where(x => x.MeasuringPresetId == measuringPresetId)
									.LeftJoin(associationRepository.Get(),
											  x => x.Id,
											  y => y.MeasuringFieldId,
											  (x, y) => new {x, y})
									.GroupBy(x => x.x)
									.Select(x => new MeasuringField
									{
										Id = x.Key.Id,
										Name = x.Key.Name,
										MeasuringPresetId = x.Key.MeasuringPresetId,
										Associations = x.Select(y => y.y)
														    .Where(y => y.Id != 0)
									})
									.ToArray();

		var set = measuringPresetRepository.Get(measuringPresetId);

		// An unknown id gives an empty DTO instead of null, and the fields queried above are
		// dropped.
		return set == null
			       ? new MeasuringPresetDto()
			       : new MeasuringPresetDto
			       {
				       Id = set.Id,
				       Name = set.Name,
				       Fields = join,
			       };
	}

	public void Delete(long measuringPresetId)
	{
		measuringPresetRepository.Delete(measuringPresetId);
	}
}
