/*
 * Adds dictionary keys that are not yet present and leaves existing entries untouched.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX.Analitycs;

using System.Collections.Generic;

public static class DictionaryExtensions
{
    /// <summary>
    /// For example, {A:5} with keys [A,B,B] and a value of 0 gives {A:5,B:0}. For a reference type,
    /// every added key shares the same defValue object.
    /// </summary>
    public static void AppendAbsent<T, TT>(this Dictionary<T, TT> source, IEnumerable<T> originalKeys, TT defValue)
    {
        foreach (var missedWorkplace in originalKeys)
        {
            if (!source.ContainsKey(missedWorkplace))
            {
                source.Add(missedWorkplace, defValue);
            }
        }
    }

    public static void AppendAbsent<T, TT>(this Dictionary<T, TT> source, IEnumerable<T> originalKeys)
    {
        // Uses default(TT): 0 for numbers and null for reference types.
        source.AppendAbsent(originalKeys, default);
    }
}
