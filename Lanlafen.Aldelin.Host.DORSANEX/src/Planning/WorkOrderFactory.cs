/*
 * Builds and updates work order entities from an input model that also carries an id.
 * ConstructEntity resolves the required product version and creates the entity. Validate rejects
 * an external identifier already held by another work order. InternalUpdate copies the plain
 * fields and resolves each referenced entity by id. Every lookup throws EntityNotFoundException
 * when its id matches nothing.
 */
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Exceptions;
using DORSANEX.Core.DO.Repository;
using DORSANEX.Core.Contracts;
using System.Linq;

namespace Lanlafen.Aldelin.Host.DORSANEX.Planning;

public class WorkOrderFactory<TDto> : EntityFactoryBase<WorkOrder, TDto> where TDto: WorkOrderInputModel, IIdContainer
{
	public WorkOrderFactory(IDatabaseContext databaseContext) : base(databaseContext)
	{
	}

	protected override WorkOrder ConstructEntity(TDto dto)
	{
		var prodVersion = Session.Query.SingleOrDefault<ProductVersion>(dto.ProductVersionId)
		 ?? throw new EntityNotFoundException<ProductVersion>(dto.ProductVersionId);

		return new WorkOrder(dto.Name, prodVersion);
	}

	protected override void Validate(TDto dto) {

		base.Validate(dto);
		// A null, empty or whitespace-only identifier skips the uniqueness check, so any number of
		// work orders may have none.
		if (!string.IsNullOrWhiteSpace(dto.ExternalIdentifier))
		{
			var extId = dto.ExternalIdentifier.Trim();
			// Both sides are trimmed, so " A1 " clashes with "A1". The match is case-sensitive.
			// Skipping the record with the same Id lets an update keep its own identifier.
			if (Session.Query.All<WorkOrder>().Any(wo => wo.Id != dto.Id && wo.ExternalIdentifier != null && wo.ExternalIdentifier.Trim() == extId))
			{
				throw new System.InvalidOperationException($"Work order with identifier '{extId}' already exists");
			}
		}
	}

	protected override void InternalUpdate(WorkOrder entity, TDto dto, bool isCreation)
	{
		// The identifier is stored as given, untrimmed; only the uniqueness check compares trimmed
		// values.
		entity.ExternalIdentifier = dto.ExternalIdentifier;
		entity.Name = dto.Name;
		// Optional references follow one rule: a null id clears the reference, and a non-null id
		// that matches nothing throws.
		entity.ProductionOrder = dto.ProductionOrderId != null ? Session.Query.SingleOrDefault<ProductionOrder>(dto.ProductionOrderId)
			?? throw new EntityNotFoundException<ProductionOrder>(dto.ProductionOrderId.Value) : null;
		entity.DependentWorkOrder = dto.DependentWorkOrderId != null ? Session.Query.SingleOrDefault<WorkOrder>(dto.DependentWorkOrderId)
			?? throw new EntityNotFoundException<WorkOrder>(dto.DependentWorkOrderId.Value) : null;
		// The product version is required, so a bad id throws here as well as in ConstructEntity.
		entity.ProductVersion = Session.Query.SingleOrDefault<ProductVersion>(dto.ProductVersionId)
			?? throw new EntityNotFoundException<ProductVersion>(dto.ProductVersionId);
		entity.TechnologyVersion = dto.TechnologyVersionId != null ? Session.Query.SingleOrDefault<TechnologyVersion>(dto.TechnologyVersionId)
			?? throw new EntityNotFoundException<TechnologyVersion>(dto.TechnologyVersionId.Value) : null;
		entity.Quantity = dto.Quantity;
		entity.Comment = dto.Comment;
	}
}
