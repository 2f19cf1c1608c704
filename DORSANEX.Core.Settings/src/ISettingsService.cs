/*
 * Service contract for settings identified by a Guid. Callers fetch or create a setting by passing
 * a name factory, a default value, an optional boolean setting it depends on and a description
 * factory. The overload for the setting type is picked by the static type of the value. Typed
 * SetValue overloads and SetEnumValue change stored values, and the last two members read or
 * delete settings by an array of SIDs.
 */
using System;
using System.Collections.Generic;
using DORSANEX.Core.Settings.Model;

namespace DORSANEX.Core.Settings;

public interface ISettingsService
{
  /// <summary>
  /// This method has its own name because a fourth GetOrCreateSetting overload taking a string
  /// password would have the same signature as the string overload.
  /// </summary>
  IPasswordSetting GetOrCreatePasswordSetting(
    Guid sid,
    Func<string> getName,
    string password,
    IBooleanSetting dependsOn = null,
    Func<string> getDescription = null);

  IBooleanSetting GetOrCreateSetting(
    Guid sid,
    Func<string> getName,
    bool value,
    IBooleanSetting dependsOn = null,
    Func<string> getDescription = null);

  INumberSetting GetOrCreateSetting(
    Guid sid,
    Func<string> getName,
    long value,
    IBooleanSetting dependsOn = null,
    Func<string> getDescription = null);

  IStringSetting GetOrCreateSetting(
    Guid sid,
    Func<string> getName,
    string value,
    IBooleanSetting dependsOn = null,
    Func<string> getDescription = null);

  ITimeSpanSetting GetOrCreateSetting(
    Guid sid,
    Func<string> getName,
    TimeSpan value,
    IBooleanSetting dependsOn = null,
    Func<string> getDescription = null);

  /// <summary>
  /// The Enum constraint keeps other values off this overload: an int argument such as 5 infers T
  /// as int, fails the constraint, and so binds to the long overload.
  /// </summary>
  IEnumSetting<T> GetOrCreateSetting<T>(
    Guid sid,
    Func<string> getName,
    T value,
    IBooleanSetting dependsOn = null,
    Func<string> getDescription = null) where T : Enum;

  T GetSetting<T>(Guid sid) where T : Setting;

  void SetValue(PasswordSetting setting, string value);
  void SetValue(StringSetting setting, string value);
  void SetValue(BooleanSetting setting, bool value);
  void SetValue(NumberSetting setting, long value);
  void SetValue(TimeSpanSetting setting, TimeSpan value);
  void SetEnumValue(Setting setting, object value);
  IEnumerable<SimpleSetting> GetSimpleSettingsFromDatabase(Guid[] sids);
  void DeleteSettings(Guid[] sids);
}
