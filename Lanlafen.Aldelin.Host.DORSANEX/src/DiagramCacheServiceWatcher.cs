/*
 * Reacts to property changes on equipment and equipment modules by handing the affected equipment
 * to the diagram cache service. It does so only when the driver identifier or main channel
 * changes, or, for a module, when its owning equipment changes. Both handlers share the one
 * injected cache service.
 */
using Lanlafen.DORSANEX.Host;
using Lanlafen.Aldelin.Host.Base;
using FieldInfo = Lanlafen.Orm.Model.FieldInfo;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
	public class DiagramCacheServiceWatcher : IPropertyChangeWatcher<Equipment>, IPropertyChangeWatcher<EquipmentModule>
	{
		private readonly DiagramCacheService diagramCacheService;
		public void OnEntityPropertyChanged(Equipment entity, FieldInfo fieldInfo, object oldValue, object newValue)
		{
			if (fieldInfo.Name == nameof(Equipment.DriverIdentifier) || fieldInfo.Name == nameof(Equipment.MainChannel))
			{
				diagramCacheService.AddEquipment(entity);
			}
		}

		public void OnEntityPropertyChanged(EquipmentModule entity, FieldInfo fieldInfo, object oldValue, object newValue)
		{
			if (fieldInfo.Name == nameof(EquipmentModule.DriverIdentifier) || fieldInfo.Name == nameof(EquipmentModule.MainChannel) || fieldInfo.Name == nameof(EquipmentModule.Equipment))
			{
				var equipment = entity.Equipment;
				// A module with no owning equipment, for example after Equipment was set to null,
				// adds nothing to the cache.
				if (equipment != null)
				{
					diagramCacheService.AddEquipment(equipment);
				}
			}
		}

		public DiagramCacheServiceWatcher(DiagramCacheService diagramCacheService)
		{
			this.diagramCacheService = diagramCacheService;
		}
	}
}
