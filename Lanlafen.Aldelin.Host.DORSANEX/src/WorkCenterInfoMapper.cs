/*
 * Projects an Equipment entity into a WorkCenterInfoViewModel through an expression. Text fields
 * are copied directly, while groups and the image are handed to the injected mappers.
 */
using System.Linq.Expressions;
using DORSANEX.Core.DO;
using DORSANEX.Core.DO.Repository;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Преобразует сущность рабочего центра в его представление (<see cref="WorkCenterInfoViewModel"/> для UI). 
/// </summary>
public class WorkCenterInfoMapper : MapperBase<Equipment, WorkCenterInfoViewModel>
{
	protected override Expression<Func<Equipment, WorkCenterInfoViewModel>> MapExpression
	{
		get
		{
			return (entity) => new WorkCenterInfoViewModel()
			{
				Id = entity.Id,
				Name = entity.Name,
				ControlSystem = entity.ControlSystem,
				Description = entity.Description,
				InventoryNumber = entity.InventoryNumber,
				Manufacturer = entity.Manufacturer,
				Model = entity.Model,
				WorkCenterGroups = workCenterGroupMapper.MapQuery( entity.EquipmentGroups).ToArray(),
				Image = fileMapper.Map( entity.Image)
			};
		}
	}

	
	/// <summary>
	/// Both mappers are supplied from outside and kept for use inside MapExpression.
	/// </summary>
	public WorkCenterInfoMapper(IMapperBase<ReferenceBookOfGroupOfWorkingCenters, IdNameModel> workCenterGroupMapper,
		IMapperBase<File, FileViewModel> fileMapper)
	{
		this.workCenterGroupMapper = workCenterGroupMapper;
		this.fileMapper = fileMapper;
	}

	private readonly IMapperBase<ReferenceBookOfGroupOfWorkingCenters, IdNameModel> workCenterGroupMapper;
	private readonly IMapperBase<File, FileViewModel> fileMapper;
}
