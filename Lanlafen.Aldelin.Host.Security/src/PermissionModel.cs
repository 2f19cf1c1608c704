/*
 * Builds display models from stored permissions and carries edits back. CreateModelForPermission
 * picks the model class by the permission's runtime type; each model copies id and name through
 * the base constructor, sets a typed Value where it has one and a display string TextValue, and
 * reports its kind through PermissionType. GetByPermission then adds a caller-given name and a
 * validation rule text. The separate edit models and ChangeItems carry a permission id with its
 * new value, or the ids of added and removed subjects.
 */
using System;
using System.Linq;
using DORSANEX.Core.Settings;
using Newtonsoft.Json;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.Security
{
  /// <summary>
  /// Ids to add and ids to remove; both arrays are null unless the sender fills them.
  /// </summary>
  public class ChangeItems
  {
    public long[] Added;
    public long[] Removed;
  }

  public class EnumPermissionModel: PermissionModel
  {
    public override PermissionType PermissionType => PermissionType.Enum;
    /// <inheritdoc />
    public EnumPermissionModel(EnumPermission permission) :
      base(permission)
    {
      // Value and TextValue both come from the permission's TextValue, so the enum is edited and
      // shown as its text.
      Value        = permission.TextValue;
      TextValue    = permission.TextValue;
      EnumTypeName = permission.EnumTypeName;
    }

    public EnumPermissionModel()
    {
    }

    public string Value { get; set; }
    public string EnumTypeName { get; set; }
  }

  public class GroupPermissionModel
  {
    public ChangeItems Memebers { get; set; }
    public ChangeItems MemberOf { get; set; }
  }

  public class LogicalPermissionModel: PermissionModel
  {
    public override PermissionType PermissionType => PermissionType.Bool;
    /// <inheritdoc />
    public LogicalPermissionModel(LogicalPermission permission) :
      base(permission)
    {
      Value        = permission.Value;
      // The yes and no strings are looked up by key through ResourceManager.
      TextValue    = Value ? ResourceManager.GetString("yes") : ResourceManager.GetString("no");
    }

    public LogicalPermissionModel()
    {
    }

    public bool Value { get; set; }
  }

  public class LogicalPermissionEditModel
  {
    public long Id { get; set; }
    public bool Value { get; set; }
  }

  public class NumericPermissionModel: PermissionModel
  {
    public override PermissionType PermissionType => PermissionType.Number;
    /// <inheritdoc />
    public NumericPermissionModel(NumericPermission permission) :
      base(permission)
    {
      Value     = permission.Value;
      // Plain ToString of the long with no grouping: 1500 becomes "1500".
      TextValue = Value.ToString();
    }

    public NumericPermissionModel()
    {
    }

    public long Value { get; set; }
  }

  public class NumericPermissionEditModel
  {
    public long Id { get; set; }
    public long Value { get; set; }
  }

  /// <summary>
  /// Newtonsoft.Json leaves out members that are null when serializing, so a model without a
  /// validation rule has no ValidationRule key.
  /// </summary>
  [JsonObject(ItemNullValueHandling = NullValueHandling.Ignore)]
  public abstract class PermissionModel
  {
    public abstract PermissionType PermissionType { get; }

    public long   Id            { get; set; }
    public string Name          { get; set; }
    /// <summary>
    /// The setter is protected: only the subclasses fill TextValue, each in its constructor that
    /// takes a permission.
    /// </summary>
    public string TextValue     { get; protected set; }
    public string ValidationRule { get; set; }

    /// <summary>
    /// Copies id and name; a null permission throws NullReferenceException.
    /// </summary>
    protected PermissionModel(PermissionBase permission)
    {
      Id           = permission.Id;
      Name         = permission.Name;
    }

    protected PermissionModel()
    {
    }

    public static PermissionModel GetByPermission(PermissionBase permission, string name, ISettingValidation validation)
    {
      // The name argument replaces the permission's own name copied by the base constructor, and a
      // null validation leaves ValidationRule null.
      var model = CreateModelForPermission(permission);
      model.Name = name;
      model.ValidationRule = validation?.ToString();
      return model;
    }

    public static PermissionModel CreateModelForPermission(PermissionBase permission)
    {
      // Cases are tried in order and the first match wins; any other type, or null, ends in
      // NotImplementedException before GetByPermission can set the name.
      switch (permission)
      {
        case TextPermission textPermission:
          return new TextPermissionModel(textPermission);
        case NumericPermission numericPermission:
          return new NumericPermissionModel(numericPermission);
        case LogicalPermission logicalPermission:
          return new LogicalPermissionModel(logicalPermission);
        case SubjectPermission subjectPermission:
          return new SubjectPermissionModel(subjectPermission);
        case EnumPermission enumPermission:
          return new EnumPermissionModel(enumPermission);
        default:
          throw new NotImplementedException();
      }
    }
  }

  public class SubjectPermissionModel: PermissionModel
  {
    public override PermissionType PermissionType => PermissionType.Subject;
    /// <inheritdoc />
    public SubjectPermissionModel(SubjectPermission subjectPermission) :
      base(subjectPermission)
    {
      // Subjects that are not User come first, since false sorts before true, then each part is
      // ordered by display name: users Ann and groups Ops and Admins give "Admins; Ops; Ann".
      TextValue    = string.Join("; ",
        subjectPermission.Subjects
          .ToList()
          .OrderBy(subject => subject is User)
          .ThenBy(subject => subject.DisplayName)
          .Select(subject => subject.DisplayName)
        );
    }

    public SubjectPermissionModel()
    {
    }
  }

  public class SubjectPermissionEditModel
  {
    public long Id { get; set; }
    public ChangeItems ChangeItems { get; set; }
  }

  public class TextPermissionModel: PermissionModel
  {
    public override PermissionType PermissionType => PermissionType.Text;
    /// <inheritdoc />
    public TextPermissionModel(TextPermission permission) :
      base(permission)
    {
      IsSecret = permission.IsSecret;

      // For a secret, Value is sent empty so the stored text never leaves in the model, and
      // TextValue only tells whether anything is stored.
      if (permission.IsSecret)
      {
        Value = "";
        TextValue = string.IsNullOrEmpty(permission.Value)
          ? ResourceManager.GetString("emptyInParentheses")
          : ResourceManager.GetString("passwordInParentheses");
        return;
      }
      
      Value     = permission.Value;
      TextValue = permission.Value;
    }

    public TextPermissionModel()
    {
    }

    public string  Value    { get; set; }
    public bool    IsSecret { get; private set; }
  }

  public class TextPermissionEditModel
  {
    public long   Id    { get; set; }
    public string Value { get; set; }
  }
}
