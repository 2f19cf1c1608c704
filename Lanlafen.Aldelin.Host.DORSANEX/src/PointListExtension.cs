/*
 * Extension method that wraps a list in a ReadonlyPointList, with getPoint reading a comparable
 * point from each element.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public static class PointListExtension
    {
        public static ReadonlyPointList<T, TC> AsReadonlyPointList<T, TC>(this IList<T> list, Func<T, TC> getPoint)
            where TC : IComparable<TC>
        {
            return new ReadonlyPointList<T, TC>(list, getPoint);
        }
    }
}
