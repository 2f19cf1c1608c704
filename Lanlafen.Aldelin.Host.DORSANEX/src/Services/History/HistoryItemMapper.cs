/*
 * Turns HistoryItem records into display text: the field's caption, the new and old values, extra
 * readable file content, and a category for the item's owner. Value formatting goes through
 * InnerGetDisplayValue, which handles nulls, enums, booleans, plain values and HistoryEntity
 * snapshots. It uses ITitleService for captions and the localizer for fixed words. For File fields
 * of control-program and subprogram versions, the raw Data field is left out of the entity text
 * and is decoded in GetAdditionalData instead.
 */
using System;
using System.Linq;
using System.Text;
using DORSANEX.Core.Localization;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.DORSANEX.Services.History
{
    public class HistoryItemMapper
    {
        private readonly ITitleService titleService;
        private readonly ILocalizationService<CommonResources> localizer;

        public string GetFieldNameTitle(HistoryItem item)
        {
            // An item without a field name gets an empty caption rather than null, unlike the
            // value methods below, which return null for a null value.
            if (item.FieldName == null)
            {
                return string.Empty;
            }
            return titleService.GetCaption(item.Owner.GetType(), item.FieldName);
        }

        public string GetDisplayValue(HistoryItem item)
        {
            return InnerGetDisplayValue(item.GetValue(), item);
        }

        public string GetDisplayOldValue(HistoryItem item)
        {
            return InnerGetDisplayValue(item.GetOldValue(), item);
        }

        public string InnerGetDisplayValue(object value, HistoryItem item)
        {
            if (value == null)
            {
                return null;
            }
            // Checks run in this order: enums, then booleans as localized Yes or No, then any
            // value that is not a HistoryEntity through ToString.
            var type = value.GetType();

            if (type.IsEnum)
            {
                return ((Enum)value).GetName();
            }

            if (type == typeof(bool))
            {
                return (bool)value ? localizer.Translate("Yes") : localizer.Translate("No");
            }

            if (!(value is HistoryEntity historyEntity))
            {
                return value.ToString();
            }

            // If anything throws while the entity text is built, the result falls back to the raw
            // type name and Id, with no captions.
            try
            {
                var tileCaption = titleService.GetCaption(historyEntity.TypeName);
                if (historyEntity.Unknown)
                {
                    return $"{tileCaption} ({localizer.Translate("Unknown")})";
                }

                // Example: an entity with caption Tool, Id 5 and one field X = 1 renders as "Tool
                // (5)" followed by a tab-indented line with X's caption and 1; each line ends with
                // AppendLine's line break.
                var builder = new StringBuilder();
                builder.AppendLine($"{tileCaption} ({historyEntity.Id})");

                var fileDataField = nameof(VersionOfControlProgram.Data);
                var fileVersionOfControlProgram = item.Owner as VersionOfControlProgram;
                var fileSubprogramVersion = item.Owner as SubprogramVersion;

                // For File fields on a VersionOfControlProgram or SubprogramVersion the Data field
                // is left out here, and GetAdditionalData renders it instead.
                var filteredFields = (fileVersionOfControlProgram != null || fileSubprogramVersion != null) && item.FieldName == "File"
                    ? historyEntity.Fields.Where(field => field.FieldName != fileDataField)
                    : historyEntity.Fields;

                foreach (var entityField in filteredFields)
                {
                    var filedTileCaption = titleService.GetCaption(historyEntity.TypeName, entityField.FieldName);
                    builder.AppendLine($"\t{filedTileCaption}: {entityField.Value}");
                }

                return builder.ToString();
            }
            catch (Exception)
            {
                return $"{historyEntity.TypeName} ({historyEntity.Id})";
            }
        }

        public string GetAdditionalData(HistoryItem item)
        {
            var value = item.GetValue();
            if (value == null)
            {
                return null;
            }

            if (value is not HistoryEntity historyEntity)
            {
                return null;
            }

            var fileDataField = nameof(VersionOfControlProgram.Data);
            var fileVersionOfControlProgram = item.Owner as VersionOfControlProgram;
            var fileSubprogramVersion = item.Owner as SubprogramVersion;

            if ((fileVersionOfControlProgram != null || fileSubprogramVersion != null) && item.FieldName == "File")
            {
                // fileFormat is nullable because of the ?. branch; when it has no value, nothing
                // is decoded and the method returns null.
                var fileFormat = fileVersionOfControlProgram != null
                    ? fileVersionOfControlProgram.FileFormat
                    : fileSubprogramVersion?.FileFormat;

                var entityField = historyEntity.Fields.FirstOrDefault(field => field.FieldName == fileDataField);
                if (entityField != null && fileFormat.HasValue)
                {
                    try
                    {
                        // The Data value is read as Base64 text and turned into bytes before it is
                        // made readable. Malformed Base64 or any failure in the conversion returns
                        // null.
                        return DorsanexFileManager.GetHumanReadableText(Convert.FromBase64String(entityField.Value.ToString() ?? ""), fileFormat.Value);
                    }
                    catch
                    {
                        return null;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// The arms are tried from top to bottom and the first matching type wins. An owner of any
        /// other type maps to Other, and so does a null owner, since type patterns never match
        /// null.
        /// </summary>
        public static HistoryOwner GetOwnerType(HistoryItem entity) =>
            entity.Owner switch
            {
                ReferenceBookOfProducts => HistoryOwner.Product,
                ProductVersion => HistoryOwner.ProductVersion,
                VersionOfControlProgram => HistoryOwner.ControlProgramVersion,
                ReferenceBookOfControlPrograms => HistoryOwner.ControlProgram,
                ReferenceBookOfSubprograms => HistoryOwner.Subprogram,
                SubprogramVersion => HistoryOwner.SubprogramVersion,
                _ => HistoryOwner.Other,
            };

        public HistoryItemMapper(ITitleService titleService, ILocalizationService<CommonResources> localizer)
        {
            this.titleService = titleService;
            this.localizer = localizer;
        }
    }
}
