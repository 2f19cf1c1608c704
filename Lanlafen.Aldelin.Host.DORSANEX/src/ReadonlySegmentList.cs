using System;
using System.Collections;
using System.Collections.Generic;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// A list of items read as segments: the callbacks give each item's left and right bound.
/// </summary>
public class ReadonlySegmentList<T, TC> : IReadOnlyList<T> where TC : IComparable<TC>
{
  private readonly IList<T> list;
  internal Func<T, TC> GetLeft;
  internal Func<T, TC> GetRight;

  public ReadonlySegmentList(IList<T> list, Func<T, TC> getLeft, Func<T, TC> getRight)
  {
    this.list = list;
    GetLeft = getLeft;
    GetRight = getRight;
  }

  public T this[int index] => list[index];

  public int Count => list.Count;

  public IEnumerator<T> GetEnumerator() => list.GetEnumerator();

  IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
}
