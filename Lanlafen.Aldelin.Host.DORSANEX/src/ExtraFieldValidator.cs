/*
 * Checks an extra-field definition and throws a dedicated exception at the first rule that fails.
 * The name must be present, at most 25 characters long and made only of word characters. The owner
 * type and value type must be set, and the caption must be present.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class ExtraFieldValidator
{
    /// <summary>
    /// \W matches any character that is not a letter, digit or underscore.
    /// </summary>
    private readonly Regex InvalidCharactersRegex = new("[\\W]", RegexOptions.Compiled);
    public void Validate(ExtraFieldDto dto)
    {
        if (string.IsNullOrEmpty(dto.Name))
            throw new ExtraFieldPropertyIsNotSetException(nameof(dto.Name));

        if (dto.Name.Length > 25)
            throw new ExtraFieldNameIsTooLongException(dto.Name);
				
        // Every offending character is collected, so "my-field 1" yields '-' and ' ', and the
        // exception can list them all.
        var invalidCharacters = InvalidCharactersRegex.Matches(dto.Name).Cast<Match>().SelectMany(x => x.Value).ToList();
        if (invalidCharacters.Any())
            throw new ExtraFieldNameContainsInvalidCharactersException(dto.Name, invalidCharacters);

        if (dto.OwnerType == ExtraFieldOwnerType.Undefined)
            throw new ExtraFieldPropertyIsNotSetException(nameof(dto.OwnerType));

        if (dto.Type == ExtraFieldType.Undefined)
            throw new ExtraFieldPropertyIsNotSetException(nameof(dto.Type));

        if (string.IsNullOrEmpty(dto.Caption))
            throw new ExtraFieldPropertyIsNotSetException(nameof(dto.Caption));
    }
}
