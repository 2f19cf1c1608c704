using System;

namespace DORSANEX.Core.Settings.Model;

public interface ISetting
{
  /// <summary>
  /// Entity identifier in the database
  /// </summary>
  long Id { get; }
  /// <summary>
  /// Feature name
  /// </summary>
  string Name { get; }
  /// <summary>
  /// Feature description
  /// </summary>
  string Description { get; }
  /// <summary>
  /// Unique feature code. You can find out it from the table in the database. Identifier address the setting in the database
  /// The property can be changed before the first call of GetOrCreateSetting. This will create a new value in the database
  /// without storing the old value!
  /// </summary>
  Guid SID { get; set; }

  /// <summary>
  /// Switch this setting depends on; null when it has none.
  /// </summary>
  IBooleanSetting DependsOn { get; }
  object DefaultValue { get; }

  /// <summary>
  /// Settable so rules such as IIntegerRule can be attached after creation.
  /// </summary>
  ISettingValidation Validation { get; set; }
  object GetValue();
  /// <summary>
  /// Returns error text from Validation for a candidate value.
  /// </summary>
  string Validate(object value);

  /// <summary>
  /// Untyped stream, for callers that handle every kind of setting alike.
  /// </summary>
  IObservable<object> BaseObservable();
}
