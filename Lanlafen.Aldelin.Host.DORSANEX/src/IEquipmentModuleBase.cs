using Lanlafen.Orm;
using Lanlafen.Orm.Weaving;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// base class for all legacy IEquipmentModule implementations
    /// </summary>
    [EntityInterface]
    public interface IEquipmentModuleBase: ISettingEventStorageBase
    {
        #region Public properties
        /// <summary>
        /// Equipment that owns this module.
        /// </summary>
        [Field]
        Equipment Equipment { get; }
        #endregion
    }
}
