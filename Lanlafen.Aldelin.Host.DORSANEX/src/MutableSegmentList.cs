/*
 * Extends the read-only segment list with caller-supplied delegates for writing an element's left
 * and right bounds and for copying an element, and defines a plain mutable left/right pair.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class MutableSegmentList<T, TC>: ReadonlySegmentList<T, TC> where T : class where TC : IComparable<TC>
{
  internal Action<T, TC> SetLeft;
  internal Action<T, TC> SetRight;
  internal Func<T, T> Clone;

  /// <summary>
  /// Only the getters and the list go to the base constructor; the setters and the clone delegate
  /// are stored as given, without null checks.
  /// </summary>
  public MutableSegmentList(
    IList<T> list,
    Func<T, TC> getLeft,
    Func<T, TC> getRight,
    Action<T, TC> setLeft,
    Action<T, TC> setRight,
    Func<T, T> clone
  ) : base(list, getLeft, getRight)
  {
    SetLeft = setLeft;
    SetRight = setRight;
    Clone = clone;
  }
}

public class Segment<TC> where TC : IComparable<TC>
{
  public TC Left { get; set; }
  public TC Right { get; set; }

  public Segment(TC left, TC right)
  {
    Left = left;
    Right = right;
  }
}
