/*
 * Maps a measure unit to an id-and-name model, returning null for a null unit, through an
 * expression supplied to MapperBase.
 */
using System;
using System.Linq.Expressions;
using DORSANEX.Core.DO.Repository;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
	public class MeasureUnitIdNameModelMapper: MapperBase<MeasureUnit, IdNameModel>
	{
		protected override Expression<Func<MeasureUnit, IdNameModel>> MapExpression =>
			entity => entity != null ? new IdNameModel() { Id = entity.Id, Name = entity.Name } : null;
	}
}
