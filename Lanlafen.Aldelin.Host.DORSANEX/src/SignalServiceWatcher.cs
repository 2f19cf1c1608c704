/*
 * Forwards department removals and driver-related equipment changes to the signal service. Each
 * notification uses a null-conditional call, so a watcher built without a service silently does
 * nothing.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    using Lanlafen.Orm;
    using Lanlafen.Orm.Model;
    using Lanlafen.Aldelin.Host.Base;
    using Lanlafen.Aldelin.Host.Security;

    /// <summary>
    /// Оповещает <see cref="ISignalService"/> о создании и удалении равипмента
    /// </summary>
    public class SignalServiceWatcher :
        IRemovingWatcher<DORSANEXDepartment>,
        IPropertyChangeWatcher<Equipment>,
        IPropertyChangeWatcher<EquipmentModule>
    {

        /// <summary>
        /// It may be null, which is why every use goes through ?.
        /// </summary>
        private readonly ISignalService signalService;

        public SignalServiceWatcher(
            ISignalService signalService,
            ISystemSessionExecutor systemSessionExecutor)
        {
            this.signalService = signalService;
        }

        public void OnEntityRemoving(DORSANEXDepartment entity)
        {
            signalService?.DepartmentRemoved(entity.Id);
        }

        /// <summary>
        /// Only changes to MainChannel or DriverIdentifier matter. A null old value always
        /// notifies, even null to null; "X" to "X" does not.
        /// </summary>
        public void OnEntityPropertyChanged(Equipment entity, FieldInfo fieldInfo, object oldValue, object newValue)
        {
            if (fieldInfo.Name == nameof(Equipment.MainChannel) || fieldInfo.Name == nameof(Equipment.DriverIdentifier))
            {
                if (oldValue == null || !oldValue.Equals(newValue)) signalService?.AddEquipment(entity);
            }
        }

        /// <summary>
        /// Field names are compared as strings, so Equipment's MainChannel and DriverIdentifier
        /// names plus the module's Equipment field trigger it. The parent equipment is re-added,
        /// and a module with no equipment is skipped.
        /// </summary>
        public void OnEntityPropertyChanged(EquipmentModule entity, FieldInfo fieldInfo, object oldValue, object newValue)
        {
            if (fieldInfo.Name == nameof(Equipment.MainChannel) || fieldInfo.Name == nameof(Equipment.DriverIdentifier) || fieldInfo.Name == nameof(EquipmentModule.Equipment))
            {
                if (oldValue == null || !oldValue.Equals(newValue))
                {
                    if (entity.Equipment != null) signalService?.AddEquipment(entity.Equipment);
                }
            }
        }
    }
}
