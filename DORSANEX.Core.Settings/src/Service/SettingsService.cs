using System;
using System.Collections.Generic;
using System.Linq;
using DORSANEX.Core.Settings.Entity;
using DORSANEX.Core.Settings.Model;
using Lanlafen.Orm;
using BooleanSetting = DORSANEX.Core.Settings.Model.BooleanSetting;
using NumberSetting = DORSANEX.Core.Settings.Model.NumberSetting;
using PasswordSetting = DORSANEX.Core.Settings.Model.PasswordSetting;
using StringSetting = DORSANEX.Core.Settings.Model.StringSetting;
using TimeSpanSetting = DORSANEX.Core.Settings.Model.TimeSpanSetting;

namespace DORSANEX.Core.Settings.Service
{
    /// <summary>
    /// Provides methods for managing settings.
    /// </summary>
    public partial class SettingsService : ISettingsService
    {
        /// <summary>
        /// Lookup by persistent key; returns null when no entity of type T has that id.
        /// </summary>
        private T Get<T>(long id) where T : Entity.Setting => Query.SingleOrDefault<T>(id);

        /// <summary>
        /// SingleOrDefault throws if two entities of type T share the SID, so SIDs must stay unique
        /// per type.
        /// </summary>
        private T Get<T>(Guid sid) where T : Entity.Setting =>
            Query.All<T>().SingleOrDefault(x => x.SID == sid);

        /// <summary>
        /// The settings of kind T whose SID is one of the given ones.
        /// </summary>
        private IQueryable<T> Get<T>(Guid[] sids) where T : Entity.Setting =>
            Query.All<T>().Where(x => sids.Contains(x.SID));

        /// <summary>
        /// Gets simple settings from the database based on the provided SIDs.
        /// </summary>
        /// <param name="sids">The SIDs of the settings to retrieve.</param>
        /// <returns>An enumerable collection of SimpleSetting objects.</returns>
        /// <remarks>
        /// This method queries the database for various types of settings (BooleanSetting, NumberSetting, PasswordSetting, StringSetting, and TimeSpanSetting)
        /// based on the provided SIDs. It then converts the retrieved settings into SimpleSetting objects and returns them as an enumerable collection.
        /// </remarks>
        /// <seealso cref="SimpleSetting"/>
        public IEnumerable<SimpleSetting> GetSimpleSettingsFromDatabase(Guid[] sids)
        {
            // Each kind is queried separately and materialised with ToArray, so every query runs
            // before the results are concatenated.
            var booleanSettings = Get<Entity.BooleanSetting>(sids).Select(x => new SimpleSetting() { SID = x.SID, Value = x.BooleanValue }).ToArray();
            var numberSettings = Get<Entity.NumberSetting>(sids).Select(x => new SimpleSetting() { SID = x.SID, Value = x.NumberValue }).ToArray();
            // Password values are never exposed here; every password setting reports an empty
            // string.
            var passwordSetting = Get<Entity.PasswordSetting>(sids).Select(x => new SimpleSetting() { SID = x.SID, Value = string.Empty }).ToArray();
            var stringSetting = Get<Entity.StringSetting>(sids).Select(x => new SimpleSetting() { SID = x.SID, Value = x.StringValue }).ToArray();
            var timeSpanSetting = Get<Entity.TimeSpanSetting>(sids).Select(x => new SimpleSetting() { SID = x.SID, Value = x.TimeSpanValue }).ToArray();
            // The enum query is materialised before projecting, so the conversion of EnumValue
            // runs in memory rather than in the query translator.
            var enumSetting = Get<Entity.EnumSetting>(sids).ToArray().Select(x => new SimpleSetting()
            {
                SID = x.SID,
                Value = x.EnumValue
            }).ToArray();

            // Order of the result follows the kind, not the order of sids; a SID missing from the
            // database simply produces no entry.
            return booleanSettings.Concat(numberSettings)
                .Concat(passwordSetting)
                .Concat(stringSetting)
                .Concat(timeSpanSetting)
                .Concat(enumSetting);
        }

        /// <summary>
        /// Cache of model objects keyed by SID; filled only by GetOrCreateSettingInternal, so a
        /// setting is visible to GetSetting only after a GetOrCreate call.
        /// </summary>
        private readonly Dictionary<Guid, Model.Setting> settings = new Dictionary<Guid, Model.Setting>();

        /// <summary>
        /// Retrieves the setting with the specified GUID from the settings dictionary.
        /// </summary>
        /// <typeparam name="T">The type of the setting.</typeparam>
        /// <param name="sid">The GUID of the setting to retrieve.</param>
        /// <returns>The setting with the specified GUID, or null if the GUID does not match any setting in the dictionary.</returns>
        public T GetSetting<T>(Guid sid) where T : Model.Setting
        {
            // A cached setting of a different kind than T yields null through the as cast instead
            // of throwing.
            if (settings.TryGetValue(sid, out var result))
            {
                return result as T;
            }

            return default(T);
        }

        /// <summary>
        /// Sets the value of a password setting.
        /// </summary>
        /// <param name="setting">The password setting to set the value for.</param>
        /// <param name="value">The value to set for the password setting.</param>
        /// <exception cref="InvalidOperationException">Thrown when the setting does not exist.</exception>
        public void SetValue(PasswordSetting setting, string value)
        {
            // The entity is written first; the in-memory model and its observers are updated only
            // after the lookup succeeds, so a missing entity leaves the model unchanged.
            var s = Get<Entity.PasswordSetting>(setting.Id);
            if (s == null)
            {
                throw new InvalidOperationException($"Setting {setting.SID} not found");
            }
            // Assigning the entity field only marks it for persistence within the current session;
            // committing is left to the caller's transaction.
            s.PasswordValue = value;
            setting.SetValue(value);
        }

        /// <summary>
        /// Sets the value of a string setting.
        /// </summary>
        /// <param name="setting">The string setting to set the value for.</param>
        /// <param name="value">The value to set for the string setting.</param>
        /// <exception cref="InvalidOperationException">Thrown when the setting does not exist.</exception>
        public void SetValue(StringSetting setting, string value)
        {
            var s = Get<Entity.StringSetting>(setting.Id);
            if (s == null)
            {
                throw new InvalidOperationException($"Setting {setting.SID} not found");
            }
            s.StringValue = value;
            setting.SetValue(value);
        }

        /// <summary>
        /// Sets the value of a boolean setting.
        /// </summary>
        /// <param name="setting">The boolean setting to set the value for.</param>
        /// <param name="value">The value to set for the boolean setting.</param>
        /// <exception cref="InvalidOperationException">Thrown when the setting does not exist.</exception>
        public void SetValue(BooleanSetting setting, bool value)
        {
            var s = Get<Entity.BooleanSetting>(setting.Id);
            if (s == null)
            {
                throw new InvalidOperationException($"Setting {setting.SID} not found");
            }
            s.BooleanValue = value;
            setting.SetValue(value);
        }

        /// <summary>
        /// Sets the value of a number setting.
        /// </summary>
        /// <param name="setting">The number setting to set the value for.</param>
        /// <param name="value">The value to set for the number setting.</param>
        /// <exception cref="InvalidOperationException">Thrown when the setting does not exist.</exception>
        public void SetValue(NumberSetting setting, long value)
        {
            var s = Get<Entity.NumberSetting>(setting.Id);
            if (s == null)
            {
                throw new InvalidOperationException($"Setting {setting.SID} not found");
            }
            s.NumberValue = value;
            setting.SetValue(value);
        }

        /// <summary>
        /// Sets the value of a time span setting.
        /// </summary>
        /// <param name="setting">The time span setting to set.</param>
        /// <param name="value">The value to set.</param>
        public void SetValue(TimeSpanSetting setting, TimeSpan value)
        {
            var s = Get<Entity.TimeSpanSetting>(setting.Id);
            if (s == null)
            {
                throw new InvalidOperationException($"Setting {setting.SID} not found");
            }
            s.TimeSpanValue = value;
            setting.SetValue(value);
        }

        /// <summary>
        /// Sets the value of an enum setting.
        /// </summary>
        /// <param name="setting">The setting to set the value for.</param>
        /// <param name="value">The value to set for the enum setting.</param>
        /// <exception cref="InvalidOperationException">Thrown when the setting does not exist or is not an enum type.</exception>
        public void SetEnumValue(Model.Setting setting, object value)
        {
            var s = Get<Entity.EnumSetting>(setting.Id);
            if (s == null)
            {
                throw new InvalidOperationException($"Setting {setting.SID} not found");
            }

            // The enum type is taken from the generic argument of the model, for example
            // EnumSetting<DayOfWeek> gives DayOfWeek; a non-generic model leaves object and is
            // rejected.
            System.Type type = typeof(object);
            if (setting.GetType().IsGenericType)
            {
                type = setting.GetType().GenericTypeArguments[0];
            }

            if (type == typeof(object)) throw new InvalidOperationException();

            // Parsing via ToString lets value be either the enum itself or its name or number as
            // text; an unknown name throws ArgumentException before anything is stored.
            s.EnumValue = Enum.Parse(type, value.ToString());
            setting.SetValue(value);
        }

        /// <summary>
        /// Gets or creates a boolean setting with the specified SID, name, value, and optional dependencies.
        /// </summary>
        /// <param name="sid">The SID of the setting.</param>
        /// <param name="getName">A function that returns the name of the setting.</param>
        /// <param name="value">The value of the setting.</param>
        /// <param name="dependsOn">The boolean setting that this setting depends on.</param>
        /// <param name="getDescription">A function that returns the description of the setting.</param>
        /// <returns>The boolean setting with the specified SID, name, value, and optional dependencies.</returns>
        public IBooleanSetting GetOrCreateSetting(Guid sid, Func<string> getName, bool value,
            IBooleanSetting? dependsOn = null, Func<string>? getDescription = null)
        {
            // The value argument is both the initial stored value for a new entity and the model's
            // default; an existing entity keeps its stored value.
            return GetOrCreateSettingInternal<BooleanSetting, Entity.BooleanSetting>(sid,
                () => new Entity.BooleanSetting(sid) { BooleanValue = value },
                entity => new BooleanSetting(entity.Id, sid, getName, getDescription, entity.BooleanValue, value,
                    dependsOn));
        }

        /// <summary>
        /// Gets or creates a number setting with the specified SID, name, and value.
        /// </summary>
        /// <param name="sid">The SID of the setting.</param>
        /// <param name="getName">A function that returns the name of the setting.</param>
        /// <param name="value">The value of the setting.</param>
        /// <param name="dependsOn">The boolean setting that this setting depends on.</param>
        /// <param name="getDescription">A function that returns the description of the setting.</param>
        /// <returns>The number setting with the specified SID, name, and value.</returns>
        public INumberSetting GetOrCreateSetting(Guid sid, Func<string> getName, long value,
            IBooleanSetting? dependsOn = null, Func<string>? getDescription = null)
        {
            return GetOrCreateSettingInternal<NumberSetting, Entity.NumberSetting>(sid,
                () => new Entity.NumberSetting(sid) { NumberValue = value },
                entity => new NumberSetting(entity.Id, sid, getName, getDescription, entity.NumberValue, value,
                    dependsOn));
        }

        /// <summary>
        /// Gets or creates a password setting with the specified GUID, name, and value.
        /// </summary>
        /// <param name="sid">The GUID of the setting.</param>
        /// <param name="getName">A function that returns the name of the setting.</param>
        /// <param name="password">The value of the setting.</param>
        /// <param name="dependsOn">The boolean setting that this setting depends on.</param>
        /// <param name="getDescription">A function that returns the description of the setting.</param>
        /// <returns>The password setting with the specified GUID, name, and value.</returns>
        public IPasswordSetting GetOrCreatePasswordSetting(Guid sid, Func<string> getName, string password,
            IBooleanSetting? dependsOn = null, Func<string>? getDescription = null)
        {
            // The default passed to the model is an empty string, not the supplied password, so
            // the observable starts with an empty value before the stored one.
            return GetOrCreateSettingInternal<PasswordSetting, Entity.PasswordSetting>(sid,
                () => new Entity.PasswordSetting(sid) { PasswordValue = password },
                entity => new PasswordSetting(entity.Id, sid, getName, getDescription, entity.PasswordValue, string.Empty,
                    dependsOn));
        }

        /// <summary>
        /// Gets or creates a string setting with the specified GUID, name, and value.
        /// </summary>
        /// <param name="sid">The GUID of the setting.</param>
        /// <param name="getName">A function that returns the name of the setting.</param>
        /// <param name="value">The value of the setting.</param>
        /// <param name="dependsOn">The boolean setting that this setting depends on.</param>
        /// <param name="getDescription">A function that returns the description of the setting.</param>
        /// <returns>The string setting with the specified GUID, name, and value.</returns>
        public IStringSetting GetOrCreateSetting(Guid sid, Func<string> getName, string value,
            IBooleanSetting? dependsOn = null, Func<string>? getDescription = null)
        {
            return GetOrCreateSettingInternal<StringSetting, Entity.StringSetting>(sid,
                () => new Entity.StringSetting(sid) { StringValue = value },
                entity => new StringSetting(entity.Id, sid, getName, getDescription, entity.StringValue, value,
                    dependsOn));
        }

        /// <summary>
        /// Gets or creates a time span setting with the specified GUID, name, and value.
        /// </summary>
        /// <param name="sid">The GUID of the setting.</param>
        /// <param name="getName">A function that returns the name of the setting.</param>
        /// <param name="value">The value of the setting.</param>
        /// <param name="dependsOn">The boolean setting that this setting depends on.</param>
        /// <param name="getDescription">A function that returns the description of the setting.</param>
        /// <returns>The time span setting with the specified GUID, name, and value.</returns>
        public ITimeSpanSetting GetOrCreateSetting(Guid sid, Func<string> getName, TimeSpan value,
            IBooleanSetting? dependsOn = null, Func<string>? getDescription = null)
        {
            return GetOrCreateSettingInternal<TimeSpanSetting, Entity.TimeSpanSetting>(sid,
                () => new Entity.TimeSpanSetting(sid) { TimeSpanValue = value },
                entity => new TimeSpanSetting(entity.Id, sid, getName, getDescription, entity.TimeSpanValue, value,
                    dependsOn));
        }

        /// <summary>
        /// Gets or creates a setting of type T with the specified SID, name, and value.
        /// </summary>
        /// <typeparam name="T">The type of the setting.</typeparam>
        /// <param name="sid">The SID of the setting.</param>
        /// <param name="getName">A function that returns the name of the setting.</param>
        /// <param name="value">The value of the setting.</param>
        /// <param name="dependsOn">The boolean setting that this setting depends on.</param>
        /// <param name="getDescription">A function that returns the description of the setting.</param>
        /// <returns>The setting of type T with the specified SID, name, and value.</returns>
        public IEnumSetting<T> GetOrCreateSetting<T>(Guid sid, Func<string> getName, T value,
            IBooleanSetting? dependsOn = null, Func<string>? getDescription = null) where T : Enum
        {
            return GetOrCreateSettingInternal<EnumSetting<T>, Entity.EnumSetting>(sid,
                () => new Entity.EnumSetting(sid) { EnumValue = value },
                entity => new EnumSetting<T>(entity.Id, sid, getName, getDescription, (T)entity.EnumValue, value,
                    dependsOn));
        }

        /// <summary>
        /// Returns the cached model if present; otherwise loads or creates the entity and caches a
        /// new model, so later calls with other defaults or names for the same SID get the first
        /// model.
        /// </summary>
        /// <summary>
        /// Removes the stored settings of every kind with these SIDs and forgets their models, so
        /// a later GetOrCreate call creates them anew.
        /// </summary>
        public void DeleteSettings(Guid[] sids)
        {
            var entities = Get<Entity.Setting>(sids).ToArray();
            Session.Demand().Remove(entities);
            foreach (var sid in sids)
            {
                settings.Remove(sid);
            }
        }

        private T GetOrCreateSettingInternal<T, TE>(Guid sid, Func<TE> entityCreator, Func<TE, T> modelCreator)
            where T : Model.Setting
            where TE : Entity.Setting
        {
            // The dictionary is not locked, so concurrent first calls for one SID can build two
            // models and the last write wins.
            if (!settings.TryGetValue(sid, out var s))
            {
                var entity = Get<TE>(sid);
                if (entity == null)
                {
                    entity = entityCreator();
                }
                s = modelCreator(entity);
                settings[sid] = s;
            }

            // Going through object lets a cached model of the wrong kind fail with
            // InvalidCastException rather than a compile error.
            return (T)(object)s;
        }
    }
}
