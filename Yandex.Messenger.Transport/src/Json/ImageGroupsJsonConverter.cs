/*
 * Reads a JSON images value in either of two shapes, a flat array of image objects or an array of
 * arrays of them, and always yields a list of groups. Each image element is deserialized again
 * from its raw text with the same options. Writing always emits the nested shape.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;
using Yandex.Messenger.Transport.Models.Messenger;

namespace Yandex.Messenger.Transport.Json;

internal sealed class ImageGroupsJsonConverter
    : JsonConverter<IReadOnlyList<IReadOnlyList<ImageInfo>>>
{
    public override IReadOnlyList<IReadOnlyList<ImageInfo>> Read(
        ref Utf8JsonReader reader,
        Type typeToConvert,
        JsonSerializerOptions options)
    {
        // The whole value is buffered as a document so the first element can be inspected before a
        // shape is chosen.
        using var document = JsonDocument.ParseValue(ref reader);
        var root = document.RootElement;

        if (root.ValueKind != JsonValueKind.Array)
        {
            throw new JsonException("images must be a JSON array.");
        }

        var groups = new List<IReadOnlyList<ImageInfo>>();

        // [] gives an empty list of groups, not one empty group.
        if (root.GetArrayLength() == 0)
        {
            return groups;
        }

        var first = root[0];

        // Flat shape: [{a},{b}] becomes one group holding a and b, and every later element must
        // also be an object.
        if (first.ValueKind == JsonValueKind.Object)
        {
            var singleGroup = new List<ImageInfo>();

            foreach (var item in root.EnumerateArray())
            {
                if (item.ValueKind != JsonValueKind.Object)
                {
                    throw new JsonException("images must contain image objects.");
                }

                var value = JsonSerializer.Deserialize<ImageInfo>(item.GetRawText(), options);

                // Null results are dropped, so a group can be shorter than its JSON array.
                if (value is not null)
                {
                    singleGroup.Add(value);
                }
            }

            groups.Add(singleGroup);
            return groups;
        }

        if (first.ValueKind != JsonValueKind.Array)
        {
            throw new JsonException("images must contain either image objects or arrays of image objects.");
        }

        // Nested shape: [[a],[b,c]] gives two groups. An inner [] yields an empty group, and a
        // non-array element anywhere throws.
        foreach (var groupElement in root.EnumerateArray())
        {
            if (groupElement.ValueKind != JsonValueKind.Array)
            {
                throw new JsonException("images groups must be JSON arrays.");
            }

            var group = new List<ImageInfo>();

            foreach (var item in groupElement.EnumerateArray())
            {
                if (item.ValueKind != JsonValueKind.Object)
                {
                    throw new JsonException("images groups must contain image objects.");
                }

                var value = JsonSerializer.Deserialize<ImageInfo>(item.GetRawText(), options);

                if (value is not null)
                {
                    group.Add(value);
                }
            }

            groups.Add(group);
        }

        return groups;
    }

    /// <summary>
    /// A flat input therefore comes back out as [[a,b]].
    /// </summary>
    public override void Write(
        Utf8JsonWriter writer,
        IReadOnlyList<IReadOnlyList<ImageInfo>> value,
        JsonSerializerOptions options)
    {
        writer.WriteStartArray();

        foreach (var group in value)
        {
            writer.WriteStartArray();

            foreach (var item in group)
            {
                JsonSerializer.Serialize(writer, item, options);
            }

            writer.WriteEndArray();
        }

        writer.WriteEndArray();
    }
}
