/*
 * Maps a subprogram-to-control-program-version link entity to its view model by delegating to two
 * injected mappers. The linked subprogram becomes an id/name model, and the link's parameter set
 * links become a query of id/name models. The mapping is an expression tree, and a null entity
 * maps to null instead of a view model.
 */
using System.Linq.Expressions;
using DORSANEX.Core.DO.Repository;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Маппер сущности <see cref="SubprogramToControlProgramVersionLink"/> к модели представления <see cref="ControlProgramVersionLinkToSubprogramViewModel"/>.
    /// </summary>
    public class SubprogramToControlProgramVersionLinkMapper : MapperBase<SubprogramToControlProgramVersionLink, ControlProgramVersionLinkToSubprogramViewModel>
    {
        /// <inheritdoc/>
        protected override Expression<Func<SubprogramToControlProgramVersionLink, ControlProgramVersionLinkToSubprogramViewModel>> MapExpression =>
            entity => entity != null ?
            new ControlProgramVersionLinkToSubprogramViewModel {
                Subprogram = this.subprogramMapper.Map(entity.Subprogram),
                ParametersSets = this.spToParametersSetLinkMapper.MapQuery(entity.ParametersSetLinks)
            } : null;

        /// <summary>
        /// Инициализирует экземпляр класса <see cref="SubprogramToControlProgramVersionLinkMapper"/>.
        /// </summary>
        /// <param name="subprogramMapper">Маппер сущности <see cref="ReferenceBookOfSubprograms"/>.</param>
        /// <param name="spToParametersSetLinkMapper">Маппер сущности <see cref="SubprogramToParametersSetLink"/>.</param>
        public SubprogramToControlProgramVersionLinkMapper(IMapperBase<ReferenceBookOfSubprograms, IdNameModel> subprogramMapper, IMapperBase<SubprogramToParametersSetLink, IdNameModel> spToParametersSetLinkMapper)
        {
            this.subprogramMapper = subprogramMapper;
            this.spToParametersSetLinkMapper = spToParametersSetLinkMapper;
        }

        /// <summary>
        /// MapExpression reads this field through this, so the expression uses whatever mapper the
        /// constructor stored here.
        /// </summary>
        private readonly IMapperBase<ReferenceBookOfSubprograms, IdNameModel> subprogramMapper;
        /// <summary>
        /// Applied with MapQuery to the whole ParametersSetLinks collection rather than with Map to
        /// single items.
        /// </summary>
        private readonly IMapperBase<SubprogramToParametersSetLink, IdNameModel> spToParametersSetLinkMapper;
    }
}
