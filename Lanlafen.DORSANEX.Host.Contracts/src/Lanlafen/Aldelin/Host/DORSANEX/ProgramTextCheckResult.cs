/*
 * Enumerates program text check outcomes 0 through 10, with Undefined as the zero default.
 */
#pragma warning disable 1591

using System;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public enum ProgramTextCheckResult
{
    Undefined = 0,
    ProgramTextEquals = 1,
    ProgramTextDiffers = 2,
    ErrorDownloadProgram = 3,
    ProgramTextDiffersInsignificantly = 4,

    /// <summary>
    /// Value 5 stays defined, and referencing it in code raises an obsolete warning; NotFound (8)
    /// and Ambiguity (7) are separate values.
    /// </summary>
    [Obsolete("В прошлом не было разницы - нашли несколько подходящих УП в справчнике или не нашли вовсе, это значение оставлено для совместимости со старыми данными в базе.")]
    VersionOfControlProgramNotFoundOrFoundMany = 5,

    SomethingGoesWrong = 6,
    VersionOfControlProgramAmbiguity = 7,
    VersionOfControlProgramNotFound = 8,
    AutoCheckProhibited = 9,
    ConnectionDataNotExists = 10,
}
