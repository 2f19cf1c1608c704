/*
 * Declares equipment lifecycle operations: creation from a department, server, name and driver, or
 * from a model, and import of log settings from an uploaded file. It also covers migration to a
 * department, removal by id or by module, driver and server updates, 3D model assignment, and
 * lookup of equipment ids by driver.
 */
using System.Threading.Tasks;


using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public interface IEquipmentService
    {
        public EquipmentThinModel Create(DORSANEXDepartment department, Server server, string equipmentName, System.Guid driverIdentifier);

        public EquipmentThinModel Create(CreateEquipmentModel equipmentModel);

        /// <summary>
        /// Asynchronous and yields a string; the uploaded file type is nested in ControllerUtils.
        /// </summary>
        public Task<string> ImportLogSettingsAsync(ImportLogSettingsModel logSettings, ControllerUtils.UploadedFile uploadedFile);

        public EquipmentThinModel Migrate(long equipmentId, long departmentId);

        public EquipmentThinModel Remove(long equipmentId);

        public void Remove(EquipmentModuleBase equipmentModule);

        /// <summary>
        /// Update takes the server as an id plus a main channel, while UpdateWithLogSettings below
        /// takes a Server object and a driver configuration string.
        /// </summary>
        public void Update(ISettingEventStorageBase equipment, System.Guid driverIdentifier, long serverId, int mainChannel);

        public void UpdateWithLogSettings(ISettingEventStorageBase owner, Server server, System.Guid driverIdentifier, string driverConfiguration);

        public void Update3DModel(long id, long? threeDModelId);

        public void SetDriverIdentifier(ISettingEventStorageBase settingEventStorageBase, System.Guid driverIdentifier);

        public Task<long[]> GetEquipmentByDriverIdAsync(System.Guid driverIdentifier);
    }
}
