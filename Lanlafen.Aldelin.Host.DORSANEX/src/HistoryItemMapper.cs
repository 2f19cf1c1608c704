/*
 * Turns history records of entity changes into display strings. Captions for fields and entity
 * types come from the title service. GetDisplayValue and GetDisplayOldValue share
 * InnerGetDisplayValue to render the new and the old value. For the File field of a
 * control-program or subprogram version, the Data field is kept out of that text, and
 * GetAdditionalData decodes it into readable file content instead. GetOwnerType sorts the record's
 * owner into a HistoryOwner category.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using DORSANEX.Core.Localization;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.FileManager;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public class HistoryItemMapper
  {
    private readonly ITitleService titleService;
    private readonly ILocalizationService<LocalizationResources> localizer;

    public HistoryItemMapper(ITitleService titleService, ILocalizationService<LocalizationResources> localizer)
    {
      this.titleService = titleService;
      this.localizer = localizer;
    }

    public string GetFieldNameTitle(HistoryItem item)
    {
      // Without a field name the caption is empty; otherwise it depends on the owner's runtime
      // type.
      if(item.FieldName == null)
        return string.Empty;
      var entityType = item.Owner.GetType();
      return titleService.GetCaption(entityType, item.FieldName);
    }

    public string GetDisplayValue(HistoryItem item)
    {
      var value = item.GetValue();
      return InnerGetDisplayValue(value, item);
    }

    public string GetDisplayOldValue(HistoryItem item)
    {
      var value = item.GetOldValue();
      return InnerGetDisplayValue(value, item);
    }

    /// <summary>
    /// Rules in order: null stays null, enums by name, booleans as localized Yes/No,
    /// non-HistoryEntity values via ToString, and referenced entities as a multi-line caption
    /// block.
    /// </summary>
    public string InnerGetDisplayValue(object? value, HistoryItem item)
    {
      if(value==null)
        return null;
      var type = value.GetType();
      if(type.IsEnum)
        return ((System.Enum) value).GetName();
      if(type==typeof(bool))
        return (bool) value
          ? localizer.Translate("Yes")
          : localizer.Translate("No");

      if(!(value is HistoryEntity historyEntity))
        return value.ToString();
      try
      {
        // Any exception while building captions falls through to the plain type name and id at the
        // end.
        var name = titleService.GetCaption(historyEntity.TypeName);
        // An unknown entity yields only its caption and a localized Unknown marker, with no
        // fields.
        if(historyEntity.Unknown)
          return name + " (" + localizer.Translate("Unknown") + ")";
        var stringBuilder = new StringBuilder();
        // Caption and id come first, then one tab-indented caption: value line per field, e.g.
        // "Part (42)" then "\tName: Bracket".
        stringBuilder.AppendLine($"{name} ({historyEntity.Id})");

        var fileDataField = "Data";
        
        var versionOfControlProgram = item.Owner as VersionOfControlProgram;
        var subprogramVersion = item.Owner as SubprogramVersion;

        IEnumerable<HistoryEntityField> fields = historyEntity.Fields;
        // The Data field is dropped here because GetAdditionalData renders it separately.
        if ((versionOfControlProgram != null || subprogramVersion != null) && item.FieldName == "File")
        {
          fields = historyEntity.Fields.Where(field => field.FieldName != fileDataField);
        }
        
        
        foreach (var field in fields)
        {
          var caption = titleService.GetCaption(historyEntity.TypeName, field.FieldName);
          stringBuilder.AppendLine("\t" + caption + ": " + field.Value);
        }

        return stringBuilder.ToString();
      }
      catch
      {
        // ignored
      }
      return historyEntity.TypeName + " (" + historyEntity.Id + ")";
    }


    /// <summary>
    /// Returns text only when the new value is a HistoryEntity with a Data field, the item is the
    /// File field of a control-program or subprogram version, and a format is known; otherwise
    /// returns null.
    /// </summary>
    public string GetAdditionalData(HistoryItem item)
    {
      var value = item.GetValue();
      if(value == null)
        return null;
      var historyEntity = value as HistoryEntity;
      if(historyEntity == null)
        return null;
      
      var fileDataField = "Data";
      
      var versionOfControlProgram = item.Owner as VersionOfControlProgram;
      var subprogramVersion = item.Owner as SubprogramVersion;

      if ((versionOfControlProgram != null || subprogramVersion != null) && item.FieldName == "File")
      {
        var fileFormat = versionOfControlProgram != null
          ? versionOfControlProgram.FileFormat
          : (FileFormat?)subprogramVersion?.FileFormat;
        var fileData = historyEntity.Fields.FirstOrDefault(field => field.FieldName == fileDataField);
        if (fileData != null && fileFormat != null)
        {
          try {
            // Data is decoded as base64; a null ToString result becomes an empty string, and any
            // exception from decoding or conversion gives null.
            return DorsanexFileManager.GetHumanReadableText(System.Convert.FromBase64String(fileData.Value.ToString() ?? ""), 
              fileFormat.Value);
          }
          catch{
            return null;
          }
        }
      }

      return null;
    }

    /// <summary>
    /// The first matching is-check wins, so an owner deriving from an earlier-listed class gets
    /// that earlier category; unmatched owners give Other.
    /// </summary>
    public static HistoryOwner GetOwnerType(HistoryItem entity) =>
      entity.Owner is ReferenceBookOfProducts ? HistoryOwner.Product :
      entity.Owner is ProductVersion ? HistoryOwner.ProductVersion :
      entity.Owner is VersionOfControlProgram ? HistoryOwner.ControlProgramVersion :
      entity.Owner is ReferenceBookOfControlPrograms ? HistoryOwner.ControlProgram :
      entity.Owner is ReferenceBookOfSubprograms ? HistoryOwner.Subprogram :
      entity.Owner is SubprogramVersion ? HistoryOwner.SubprogramVersion :
      entity.Owner is Technology ? HistoryOwner.Technology :
      entity.Owner is TechnologyVersion ? HistoryOwner.TechnologyVersion :
      entity.Owner is TechnologyStage ? HistoryOwner.TechnologyStage :
      entity.Owner is DataInputTechnologyOperation ? HistoryOwner.DataInputTechnologyOperation :
      entity.Owner is TextTechnologyOperation ? HistoryOwner.TextTechnologyOperation :
      entity.Owner is QualityControlTechnologyOperation ? HistoryOwner.QualityControlTechnologyOperation :
      entity.Owner is NCProgramTechnologyOperation ? HistoryOwner.NCProgramTechnologyOperation :
      entity.Owner is MaintenanceRuleVersion ? HistoryOwner.MaintenanceRuleVersion :
      HistoryOwner.Other;
  }
}
