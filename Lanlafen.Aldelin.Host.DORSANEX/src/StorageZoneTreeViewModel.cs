using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.DORSANEX
{

    /// <summary>
    /// Представляет модель дерева зон хранения для веб-представления.
    /// </summary>
    public class StorageZoneTreeViewModel : BaseEnterpriseTreeViewModel
    {
        /// <summary>
        /// Department identifier of the zone, copied once at construction; later changes to the
        /// zone are not reflected.
        /// </summary>
        public long IdDepartament { get; set; }

        /// <summary>
        /// Инициализирует новый экземпляр класса <see cref="StorageZoneTreeViewModel"/>.
        /// </summary>
        /// <param name="storageZone">Объект <see cref="StorageZone"/>, представленный текущим элементом дерева.</param>
        public StorageZoneTreeViewModel(StorageZone storageZone) : base(storageZone.Id, storageZone.Name, ElementTypesOfEnterprise.StorageZone)
        {
            // Requires the zone to have a loaded Department; a null Department throws
            // NullReferenceException here.
            IdDepartament = storageZone.Department.Id;
        }

    }
}
