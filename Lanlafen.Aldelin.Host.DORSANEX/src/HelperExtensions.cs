/*
 * Extension checks that throw a plain Exception when a script DTO lacks the field its source type
 * needs, or when a DTO has no Id; the CRUD services call them at the start of Add and Edit.
 */
using System;
using System.Runtime.CompilerServices;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public static class HelperExtensions
{
    public static void CheckEmptyScript(this Signals2ScriptDto dto)
    {
        switch (dto.SourceType)
        {
            case Signals2SourceType.Db:
                // IsNullOrEmpty lets whitespace-only text through, so "  " passes this check.
                if (string.IsNullOrEmpty(dto.ScriptText)) throw new Exception("ScriptText is empty");
                break;

            case Signals2SourceType.Url:
                if (string.IsNullOrEmpty(dto.SourceValue)) throw new Exception("SourceValue is empty");
                break;

            // Any SourceType other than Db and Url is rejected here, even when its fields are
            // filled.
            default:
                throw new Exception($"not supported sourceType {dto.SourceType}");
        }
    }

    public static void CheckHasId(this Signals2DtoBase dto)
    {
        if (!dto.Id.HasValue) throw new Exception("Id is empty");
    }
}
