using System;

namespace Lanlafen.Aldelin.Host.DORSANEX.Services.Segments.Segments
{
    /// <summary>
    /// Сегмент содержит в себе контекст и границы интервала
    /// </summary>
    public class Segment<TContext, TC> where TC : IComparable<TC>
    {
        /// <summary>
        /// Левая граница
        /// </summary>
        public TC Left { get; }

        /// <summary>
        /// Правая граница
        /// </summary>
        public TC Right { get; }

        /// <summary>
        /// Контекст, которому принадлежат границы интервала
        /// </summary>
        public TContext Context { get; }

        /// <summary>
        /// Инициализация экземпляра класса <see cref="Segment{TContext, TC}"/>
        /// </summary>
        /// <param name="context"></param>
        /// <param name="leftFunc"></param>
        /// <param name="rightFunc"></param>
        public Segment(TContext context, Func<TContext, TC> leftFunc, Func<TContext, TC> rightFunc)
        {
            this.Context = context;
            this.Left = leftFunc(this.Context);
            this.Right = rightFunc(this.Context);
        }

        /// <summary>
        /// Инициализация экземпляра класса <see cref="Segment{TContext, TC}"/>
        /// </summary>
        /// <param name="context"></param>
        /// <param name="left"></param>
        /// <param name="right"></param>
        public Segment(TContext context, TC left, TC right)
        {
            this.Context = context;
            this.Left = left;
            this.Right = right;
        }
    }

    public static class SegmentExtensions
    {
        /// <summary>
        /// Преобразование текущего объекта в сегмент
        /// </summary>
        /// <typeparam name="TContext"></typeparam>
        /// <typeparam name="TC"></typeparam>
        /// <param name="context"></param>
        /// <param name="left"></param>
        /// <param name="right"></param>
        /// <returns></returns>
        public static Segment<TContext, TC> AsSegment<TContext, TC>(this TContext context, Func<TContext, TC> left, Func<TContext, TC> right) where TC : IComparable<TC>
        {
            return new Segment<TContext, TC>(context, left, right);
        }

        /// <summary>
        /// Преобразование текущего объекта в сегмент с обрезкой изначального интервала по границам
        /// </summary>
        /// <typeparam name="TContext"></typeparam>
        /// <typeparam name="TC"></typeparam>
        /// <param name="context"></param>
        /// <param name="clipLeft"></param>
        /// <param name="clipRight"></param>
        /// <param name="leftSelector"></param>
        /// <param name="rightSelector"></param>
        /// <returns></returns>
        public static Segment<TContext, TC> AsSegmentClipped<TContext, TC>(this TContext context, TC clipLeft, TC clipRight, Func<TContext, TC> leftSelector, Func<TContext, TC> rightSelector) where TC : IComparable<TC>
        {
            var left = leftSelector.Invoke(context);

            var right = rightSelector.Invoke(context);

            // Null only applies to a nullable or reference TC; a missing right edge is treated as
            // the clip edge.
            if (right == null) right = clipRight;

            // Segments that only touch the clip window or lie outside it give null instead of a
            // zero-length segment.
            if (right.CompareTo(clipLeft) <= 0) return null;
            if (left.CompareTo(clipRight) >= 0) return null;

            // Both edges are clamped into the window, so the result always lies within
            // clipLeft..clipRight.
            if (left.CompareTo(clipLeft) <= 0) left = clipLeft;
            if (right.CompareTo(clipRight) >= 0) right = clipRight;

            return new Segment<TContext, TC>(context, left, right);
        }

        private static (TC left, TC right)? Intersect<TContextA, TContextB, TC>(Segment<TContextA, TC> a, Segment<TContextB, TC> b) where TC : struct, IComparable<TC>
        {
            // Closed-edge test: touching segments pass here but are then dropped as zero-length
            // below.
            if (a.Right.CompareTo(b.Left) >= 0 && b.Right.CompareTo(a.Left) >= 0)
            {
                var intersectLeft = Max(a.Left, b.Left);
                var intersectRight = Min(a.Right, b.Right);

                // Example: 1-5 and 5-9 meet only at 5, so no intersection is returned.
                if (intersectLeft.CompareTo(intersectRight) != 0)
                {
                    return (intersectLeft, intersectRight);
                }
            }

            return null;
        }

        /// <summary>
        /// Пересечение списков на сегменты с созданием нового контекста
        /// </summary>
        /// <typeparam name="TContextA"></typeparam>
        /// <typeparam name="TContextB"></typeparam>
        /// <typeparam name="TC"></typeparam>
        /// <typeparam name="TContextResult"></typeparam>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <param name="contextSelector"></param>
        /// <returns></returns>
        public static Segment<TContextResult, TC> Intersect<TContextA, TContextB, TC, TContextResult>(this Segment<TContextA, TC> a, Segment<TContextB, TC> b, Func<TContextA, TContextB, TContextResult> contextSelector)
            where TC : struct, IComparable<TC>
        {
            var intersection = Intersect(a, b);

            if (!intersection.HasValue) return null;

            return new Segment<TContextResult, TC>(contextSelector.Invoke(a.Context, b.Context), intersection.Value.left, intersection.Value.right);
        }

        #region helpers

        /// <summary>
        /// On equal values the first argument is returned.
        /// </summary>
        public static TC Max<TC>(TC a, TC b) where TC : struct, IComparable<TC>
        {
            if (a.CompareTo(b) >= 0) return a;
            else return b;
        }

        public static TC Min<TC>(TC a, TC b) where TC : struct, IComparable<TC>
        {
            if (a.CompareTo(b) <= 0) return a;
            else return b;
        }



        #endregion
    }
}
