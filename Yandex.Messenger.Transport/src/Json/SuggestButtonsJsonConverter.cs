/*
 * Converts suggest_buttons objects, each with optional layout, persist and buttons fields. Reading
 * buffers the object, checks the JSON kind of each field and throws JsonException on any other
 * kind. Buttons may arrive flat or as rows and always come back as rows. Writing emits only the
 * fields that are set, and keeps rows only when layout is true; otherwise it flattens them into
 * one array.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;
using Yandex.Messenger.Transport.Models.Messenger;

namespace Yandex.Messenger.Transport.Json;

internal sealed class SuggestButtonsJsonConverter : JsonConverter<SuggestButtons>
{
    public override SuggestButtons Read(
        ref Utf8JsonReader reader,
        Type typeToConvert,
        JsonSerializerOptions options)
    {
        // Buffering the value lets fields be looked up by name in any order.
        using var document = JsonDocument.ParseValue(ref reader);
        var root = document.RootElement;

        if (root.ValueKind != JsonValueKind.Object)
        {
            throw new JsonException("suggest_buttons must be a JSON object.");
        }

        bool? layout = null;
        if (root.TryGetProperty("layout", out var layoutElement))
        {
            // Layout accepts a JSON boolean or a string that bool.TryParse reads, such as "true"
            // or "False"; any other string falls through to the throwing arm.
            layout = layoutElement.ValueKind switch
            {
                JsonValueKind.String when bool.TryParse(layoutElement.GetString(), out var value) => value,
                JsonValueKind.True => true,
                JsonValueKind.False => false,
                JsonValueKind.Null => null,
                _ => throw new JsonException("suggest_buttons.layout must be a boolean or boolean string."),
            };
        }

        bool? persist = null;
        if (root.TryGetProperty("persist", out var persistElement))
        {
            // Persist is stricter: the string "true" throws here.
            persist = persistElement.ValueKind switch
            {
                JsonValueKind.True => true,
                JsonValueKind.False => false,
                JsonValueKind.Null => null,
                _ => throw new JsonException("suggest_buttons.persist must be a boolean."),
            };
        }

        IReadOnlyList<IReadOnlyList<InlineSuggestButton>> buttons = null;
        // A missing buttons field leaves Buttons null, while [] gives an empty list of rows.
        if (root.TryGetProperty("buttons", out var buttonsElement))
        {
            if (buttonsElement.ValueKind != JsonValueKind.Array)
            {
                throw new JsonException("suggest_buttons.buttons must be a JSON array.");
            }

            buttons = ReadButtons(buttonsElement, options);
        }

        return new SuggestButtons
        {
            Layout = layout,
            Persist = persist,
            Buttons = buttons,
        };
    }

    public override void Write(
        Utf8JsonWriter writer,
        SuggestButtons value,
        JsonSerializerOptions options)
    {
        writer.WriteStartObject();

        if (value.Layout.HasValue)
        {
            // Layout goes out as the string "true" or "false", a form the reader's string arm
            // accepts.
            writer.WriteString("layout", value.Layout.Value ? "true" : "false");
        }

        if (value.Persist.HasValue)
        {
            writer.WriteBoolean("persist", value.Persist.Value);
        }

        // Null or empty buttons leave the property out entirely.
        if (value.Buttons is { Count: > 0 })
        {
            writer.WritePropertyName("buttons");

            // With layout true, rows stay as written. With layout false or unset, [[a,b],[c]] is
            // written as [a,b,c], which reads back as the single row [a,b,c].
            if (value.Layout == true)
            {
                writer.WriteStartArray();

                foreach (var row in value.Buttons)
                {
                    writer.WriteStartArray();

                    foreach (var button in row)
                    {
                        JsonSerializer.Serialize(writer, button, options);
                    }

                    writer.WriteEndArray();
                }

                writer.WriteEndArray();
            }
            else
            {
                writer.WriteStartArray();

                foreach (var button in value.Buttons.SelectMany(static x => x))
                {
                    JsonSerializer.Serialize(writer, button, options);
                }

                writer.WriteEndArray();
            }
        }

        writer.WriteEndObject();
    }

    /// <summary>
    /// Returns rows from either a flat array, taken as a single row, or an array of row arrays; the
    /// first element decides which shape applies.
    /// </summary>
    private static List<IReadOnlyList<InlineSuggestButton>> ReadButtons(
        JsonElement buttonsElement,
        JsonSerializerOptions options)
    {
        var rows = new List<IReadOnlyList<InlineSuggestButton>>();

        // An empty array yields zero rows rather than one empty row.
        if (buttonsElement.GetArrayLength() == 0)
        {
            return rows;
        }

        var first = buttonsElement[0];

        // Every later element must match the kind of the first one, or the loop throws.
        if (first.ValueKind == JsonValueKind.Object)
        {
            var row = new List<InlineSuggestButton>();

            foreach (var item in buttonsElement.EnumerateArray())
            {
                if (item.ValueKind != JsonValueKind.Object)
                {
                    throw new JsonException("suggest_buttons.buttons must contain button objects.");
                }

                var button = JsonSerializer.Deserialize<InlineSuggestButton>(item.GetRawText(), options);
                // Buttons that deserialize to null are skipped, so a row can be shorter than its
                // JSON array.
                if (button is not null)
                {
                    row.Add(button);
                }
            }

            rows.Add(row);
            return rows;
        }

        // A first element that is neither an object nor an array, such as a number, is rejected.
        if (first.ValueKind != JsonValueKind.Array)
        {
            throw new JsonException("suggest_buttons.buttons must contain either button objects or rows of button objects.");
        }

        // [[a],[]] gives two rows, the second one empty.
        foreach (var rowElement in buttonsElement.EnumerateArray())
        {
            if (rowElement.ValueKind != JsonValueKind.Array)
            {
                throw new JsonException("suggest_buttons.buttons rows must be JSON arrays.");
            }

            var row = new List<InlineSuggestButton>();

            foreach (var item in rowElement.EnumerateArray())
            {
                if (item.ValueKind != JsonValueKind.Object)
                {
                    throw new JsonException("suggest_buttons.buttons rows must contain button objects.");
                }

                var button = JsonSerializer.Deserialize<InlineSuggestButton>(item.GetRawText(), options);
                if (button is not null)
                {
                    row.Add(button);
                }
            }

            rows.Add(row);
        }

        return rows;
    }
}
