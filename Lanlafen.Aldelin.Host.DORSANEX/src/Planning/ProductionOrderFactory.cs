using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Exceptions;
using DORSANEX.Core.DO.Repository;
using DORSANEX.Core.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX.Planning;

/// <summary>
/// Builds and updates ProductionOrder entities from input models; the product is resolved in the
/// current session before assignment.
/// </summary>
public class ProductionOrderFactory<TDto> : EntityFactoryBase<ProductionOrder, TDto> where TDto: ProductionOrderInputModel, IIdContainer
{
	public ProductionOrderFactory(IDatabaseContext databaseContext) : base(databaseContext)
	{
	}

	protected override ProductionOrder ConstructEntity(TDto dto)
	{
		var product = Session.Query.SingleOrDefault<ReferenceBookOfProducts>(dto.ProductId)
		 ?? throw new EntityNotFoundException<ReferenceBookOfProducts>(dto.ProductId);

		return new ProductionOrder(dto.Name, product);
	}

	protected override void InternalUpdate(ProductionOrder entity, TDto dto, bool isCreation)
	{
		entity.ExternalIdentifier = dto.ExternalIdentifier;
		entity.Name = dto.Name;
		entity.Product = Session.Query.SingleOrDefault<ReferenceBookOfProducts>(dto.ProductId)
			?? throw new EntityNotFoundException<ReferenceBookOfProducts>(dto.ProductId);
		entity.Quantity = dto.Quantity;
		entity.State = dto.State;
		entity.Deadline = dto.Deadline;
		entity.ErpOrderReference = dto.ErpOrderReference;
		entity.ErpOrderDetailReference = dto.ErpOrderDetailReference;
		entity.Comment = dto.Comment;
	}
}
