/*
 * Converts one snapshot item value into another object form.
 */
using System.Text.Json;
using System.Text.Json.Serialization;
using System;

namespace Lanlafen.DORSANEX.Common;

public interface ISnapshotItemConverter
{
    object Convert(object value);
}
