/*
 * Turns control program version entities into DTOs. A projection expression copies the version's
 * own fields and maps its parameter-set and subprogram links through two injected mappers. Each
 * DTO then gets its extra-field values and the ids of equipment its control program is tied to.
 * MapQuery runs the query at once and fills these extras in memory, and Map does the same for one
 * entity after the base mapping. Both read the extra-field definitions for ControlProgramVersion
 * owners from the injected service.
 */
using DORSANEX.Core.DO;
using System;
using System.Linq;
using System.Linq.Expressions;
using DORSANEX.Core.DO.Repository;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class ControlProgramVersionMapper<TDto>: MapperBase<VersionOfControlProgram, TDto>
        where TDto: class, IControlProgramVersionModel, IExtraFieldsModel, new()
    {
        private readonly IExtraFieldsService extraFieldsService;
        private readonly IMapperBase<VersionOfControlProgramToParametersSetLink, IdNameModel> cpToParametersSetLinkMapper;
        private readonly IMapperBase<SubprogramToControlProgramVersionLink, ControlProgramVersionLinkToSubprogramViewModel> subprogramLinkMapper;

        protected override Expression<Func<VersionOfControlProgram, TDto>> MapExpression => entity =>
            new TDto
            {
                Id = entity.Id,
                ControlProgramId = entity.ControlProgram.Id,
                ControlProgramName = entity.ControlProgram.Name,
                Name = entity.Name,
                VersionNumber = entity.VersionNumber,
                VersionDescription = entity.VersionDescription,
                VersionStatus = entity.VersionStatus,
                IsAccepted = entity.IsAccepted,
                IsReadOnly = entity.IsReadOnly,
                FileName = entity.FileName,
                FileFormat = entity.FileFormat,
                IsFileUploaded = entity.File != null,
                FileModificationDate = entity.FileModificationDate,
                NumberOfProducts = entity.NumberOfProducts,
                ParameterSets = cpToParametersSetLinkMapper.MapQuery(entity.LinkedParameterSets).ToArray(),
                LinkedSubprograms = subprogramLinkMapper.MapQuery(entity.LinkedSubprograms).ToArray(),
            };

        public override IQueryable<TDto> MapQuery(IQueryable<VersionOfControlProgram> query)
        {
            // ToArray executes the query here; the returned queryable wraps the in-memory array,
            // so any further operators run in memory.
            var models = query.Select(MapExpression).ToArray();
            var extraFields = extraFieldsService.GetByOwnerFromDomain(ExtraFieldOwnerType.ControlProgramVersion).ToArray();
            foreach (var model in models)
            {
                // Values are fetched with one call per field per model, so 10 versions with 3
                // extra fields make 30 GetExtraFieldValue calls; two definitions with the same
                // name would make ToDictionary throw.
                model.ExtraFields = extraFields.ToDictionary(extraColumn => extraColumn.Item1.Name,
                    extraColumn => extraFieldsService.GetExtraFieldValue<VersionOfControlProgram>(model.Id, extraColumn.Item1.Name));
                // Keyed by control program rather than by version, so all versions of one program
                // get the same ids.
                model.CompatibilityEquipmentIds = GetCompatibilityEquipmentIds(model.ControlProgramId);
            }
            return models.AsQueryable();
        }

        public override TDto Map(VersionOfControlProgram source)
        {
            var result = base.Map(source);
            var extraFields = extraFieldsService.GetByOwnerFromDomain(ExtraFieldOwnerType.ControlProgramVersion).ToArray();
            result.ExtraFields = extraFields.ToDictionary(extraColumn => extraColumn.Item1.Name,
                extraColumn => extraFieldsService.GetExtraFieldValue<VersionOfControlProgram>(result.Id, extraColumn.Item1.Name));
            // Reads source.ControlProgram, so the entity must have its control program set.
            result.CompatibilityEquipmentIds = GetCompatibilityEquipmentIds(source.ControlProgram.Id);

            return result;
        }

        private long[] GetCompatibilityEquipmentIds(long controlProgramId)
        {
            // Takes the stage equipment of every association whose version belongs to this control
            // program, from any of its versions.
            var stages = from nc in Query.All<NCProgramEquipmentTechnologyOperationAssociation>()
                where nc.VersionOfControlProgram.ControlProgram.Id == controlProgramId
                select nc.TechnologyStageEquipment;

            var equipments = from stageEquipment in stages
                where stageEquipment.Equipment != null
                select stageEquipment.Equipment;

            // A stage with a group contributes every work centre in it; one stage can add both its
            // own equipment and its group's members.
            var workCenters = from stageEquipment in stages
                where stageEquipment.Group != null
                from equipment in stageEquipment.Group.WorkCentres
                select equipment;

            // Example: one stage with equipment 5 and another with a group of 5 and 7 gives ids 5
            // and 7 once each.
            var result = equipments.Union(workCenters).Select(ce => ce.Id).Distinct().ToArray();

            return result;
        }

        public ControlProgramVersionMapper(
            IExtraFieldsService extraFieldsService,
            IMapperBase<VersionOfControlProgramToParametersSetLink, IdNameModel> cpToParametersSetLinkMapper,
            IMapperBase<SubprogramToControlProgramVersionLink, ControlProgramVersionLinkToSubprogramViewModel> subprogramLinkMapper)
        {
            this.extraFieldsService = extraFieldsService;
            this.cpToParametersSetLinkMapper = cpToParametersSetLinkMapper;
            this.subprogramLinkMapper = subprogramLinkMapper;
        }
    }
}
