/*
 * Holds Segment objects in an inner List and forwards each IList member to it. One constructor
 * maps every item with the left and right selectors, another clips items to a range and drops
 * those that fall outside it, and the other two start empty.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;

namespace Lanlafen.Aldelin.Host.DORSANEX.Services.Segments.Segments
{
    public class SegmentList<TContext, TC> : IList<Segment<TContext, TC>> where TC : IComparable<TC>
    {
        /// <summary>
        /// Set by every constructor and never replaced, so all members act on this one list.
        /// </summary>
        private readonly List<Segment<TContext, TC>> list;

        public int Count => list.Count;

        public bool IsReadOnly => true;

        public Segment<TContext, TC> this[int index]
        {
            get
            {
                return list[index];
            }
            set
            {
                list[index] = value;
            }
        }

        #region methods
        public void Add(Segment<TContext, TC> item)
        {
            list.Add(item);
        }

        public void Clear()
        {
            list.Clear();
        }

        public bool Contains(Segment<TContext, TC> item)
        {
            return list.Contains(item);
        }

        public void CopyTo(Segment<TContext, TC>[] array, int arrayIndex)
        {
            list.CopyTo(array, arrayIndex);
        }

        public IEnumerator<Segment<TContext, TC>> GetEnumerator()
        {
            // Returns the inner list's enumerator, so changing the list during enumeration throws
            // InvalidOperationException.
            return list.GetEnumerator();
        }

        public int IndexOf(Segment<TContext, TC> item)
        {
            return list.IndexOf(item);
        }

        public void Insert(int index, Segment<TContext, TC> item)
        {
            list.Insert(index, item);
        }

        public bool Remove(Segment<TContext, TC> item)
        {
            return list.Remove(item);
        }

        public void RemoveAt(int index)
        {
            list.RemoveAt(index);
        }

        // This method is required by the IEnumerable interface.
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
        #endregion

        #region ctor
        /// <summary>
        /// Создание экземплера класса <see cref="SegmentList{TContext, TC}"/>
        /// </summary>
        /// <param name="collection"></param>
        /// <param name="leftSelector"></param>
        /// <param name="rightSelector"></param>
        public SegmentList(IEnumerable<TContext> collection, Func<TContext, TC> leftSelector, Func<TContext, TC> rightSelector)
        {
            // Segments are built eagerly: both selectors run once per item here and the bounds are
            // stored, so later changes to the items do not move them.
            this.list = collection.Select(x => x.AsSegment(leftSelector, rightSelector)).ToList();
        }

        /// <summary>
        /// Создание экземплера класса <see cref="SegmentList{TContext, TC}"/>
        /// </summary>
        /// <param name="collection"></param>
        /// <param name="clipLeft"></param>
        /// <param name="clipRight"></param>
        /// <param name="leftSelector"></param>
        /// <param name="rightSelector"></param>
        public SegmentList(IEnumerable<TContext> collection, TC clipLeft, TC clipRight, Func<TContext, TC> leftSelector, Func<TContext, TC> rightSelector)
        {
            this.list = new List<Segment<TContext, TC>>();

            foreach (var item in collection)
            {
                // Clipping to the range 10..20: an item 5..15 becomes 10..15, 12..30 becomes
                // 12..20, and 20..30 gives null because it starts at the right bound, so it is not
                // added; a null right bound is first set to the range's right end.
                var segment = item.AsSegmentClipped(clipLeft, clipRight, leftSelector, rightSelector);

                if (segment is not null) this.list.Add(segment);
            }
        }

        /// <summary>
        /// Создание экземплера класса <see cref="SegmentList{TContext, TC}"/>
        /// </summary>
        /// <param name="capacity"></param>
        public SegmentList(int capacity)
        {
            // The capacity only pre-sizes the list; Count stays zero, and a negative value makes
            // List throw ArgumentOutOfRangeException.
            this.list = new List<Segment<TContext, TC>>(capacity);
        }

        /// <summary>
        /// Создание экземплера класса <see cref="SegmentList{TContext, TC}"/>
        /// </summary>
        public SegmentList()
        {
            this.list = new List<Segment<TContext, TC>>();
        }
        #endregion
    }
}
