/*
 * Extension that treats a null array and a zero-length array alike as empty.
 */
using System;


namespace Lanlafen.DORSANEX.Contracts;

public static class ArrayExtensions
{
  public static bool IsNullOrEmpty (this Array array) => array == null || array.Length == 0;
}
