/*
 * Reads host settings by an array of identifiers and saves edited setting models in bulk.
 */
using Lanlafen.Orm;
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public interface IHostSettingsService
    {
        global::DORSANEX.Core.Settings.SimpleSetting[] Get(Guid[] sids);
        void Save(SettingEditModel[] models);
    }
}
