/*
 * Applies an input model to an existing control program version by copying its scalar fields and
 * bringing the version's parameter-set and subprogram links in line with the ids the model lists.
 * ConstructEntity always throws, so new versions cannot come out of this factory, and Validate
 * accepts everything. InternalUpdate copies the fields first and then runs the two link
 * synchronizations. Each synchronization splits the current links against the input into removed,
 * added and updated groups, removes or creates link objects, and looks up linked entities by id
 * through Query.Single.
 */
using System.Linq;
using DORSANEX.Core.Contracts;
using DORSANEX.Core.DO;
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Repository;
using DORSANEX.Core.Localization;
using DORSANEX.Core.Repository;
using Lanlafen.Core;
using Lanlafen.Orm;
using Lanlafen.DORSANEX.Common;
using Lanlafen.DORSANEX.Host.Contracts;

using Microsoft.Extensions.Localization;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class ControlProgramVersionFactory<TDto>: ReferenceBookEntityFactory<VersionOfControlProgram, TDto>
        where TDto: IIdContainer, IControlProgramVersionInputModel, IExtraFieldsModel
    {
        protected override VersionOfControlProgram ConstructEntity(TDto dto)
        {
            throw new System.InvalidOperationException("Version can be added only through IControlProgramVersionService.AddNewVersion");
        }

        protected override void Validate(TDto dto)
        {
        }

        protected override void InternalUpdate(VersionOfControlProgram entity, TDto dto, bool isCreation)
        {
            // isCreation is ignored; the same copy runs whatever the caller passes.
            entity.VersionNumber = dto.VersionNumber;
            entity.VersionDescription = dto.VersionDescription;
            entity.NumberOfProducts = dto.NumberOfProducts;
            entity.FileName = dto.FileName;
            entity.FileFormat = dto.FileFormat;
            SynchronizeParametersSets(dto, entity);
            SynchronizeSubprogramsLinks(dto, entity);
        }

        private static void SynchronizeParametersSets(TDto model, VersionOfControlProgram version)
        {
            // Existing links are matched by the id of their linked set and input entries by the id
            // itself, so an id present on both sides is left untouched; for example, links {1,2}
            // against input {2,3} removes the link to 1 and adds one to 3.
            var differenceResult = version.LinkedParameterSets.GetDifferenceWith(model.ParameterSets, x => x.ParametersSet.Id, x => x);
            foreach (var link in differenceResult.Removed)
            {
                link.Remove();
            }
            foreach (var added in differenceResult.Added)
            {
                var parametersSet = Query.Single<ControlProgramParametersSet>(added);
                // The new link is not stored here; it is built from the version and the looked-up
                // set.
                new VersionOfControlProgramToParametersSetLink(version, parametersSet);
            }
        }

        private void SynchronizeSubprogramsLinks(TDto model, VersionOfControlProgram version)
        {
            // Subprogram links are matched on subprogram id; unlike parameter sets, matched
            // entries are also walked so that their own parameter-set links follow the input.
            var differenceResult = version.LinkedSubprograms.GetDifferenceWith(model.LinkedSubprograms,
                x => x.Subprogram.Id, x => x.SubprogramId);
            foreach (var link in differenceResult.Removed)
            {
                link.Remove();
            }
            foreach (var added in differenceResult.Added)
            {
                var link = new SubprogramToControlProgramVersionLink(version, Query.Single<ReferenceBookOfSubprograms>(added.SubprogramId));
                // A newly added subprogram link receives one parameter-set link per id in the
                // input entry's ParametersSets.
                foreach (var parametersSetIdLink in added.ParametersSets)
                {
                    new SubprogramToParametersSetLink(link, Query.Single<ControlProgramParametersSet>(parametersSetIdLink));
                }
            }
            foreach (var updated in differenceResult.Updated)
            {
                var link = updated.Item1;
                var inputModel = updated.Item2;
                // Same diff as for the version's own sets, applied one level down to this
                // subprogram link.
                var parametersSetDifferenceResult = link.ParametersSetLinks.GetDifferenceWith(inputModel.ParametersSets, x => x.ParametersSet.Id, x => x);
                foreach (var parametersSetLink in parametersSetDifferenceResult.Removed)
                {
                    parametersSetLink.Remove();
                }
                foreach (var added in parametersSetDifferenceResult.Added)
                {
                    var parametersSet = Query.Single<ControlProgramParametersSet>(added);
                    new SubprogramToParametersSetLink(link, parametersSet);
                }
            }
        }

        public ControlProgramVersionFactory(IDatabaseContext databaseContext, IExtraFieldsService extraFieldsService, IRepositoryExceptionBuilder exceptionBuilder)
            : base(databaseContext, extraFieldsService, exceptionBuilder) { }
    }
}
