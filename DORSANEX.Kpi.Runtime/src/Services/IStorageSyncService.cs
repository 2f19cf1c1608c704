namespace DORSANEX.Kpi.Services
{
    /// <summary>
    /// Lists configurations and related ids assigned to a storage.
    /// </summary>
    public interface IStorageSyncService
    {
        /// <returns>All configurations registered for our storage.</returns>
        public long[] GetConfigurationIds(long storageId);

        public (long[] equipmentIds, long[] valueIds) GetEquipmentAndValueIds(long configurationId);
    }
}
