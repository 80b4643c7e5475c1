/*
 * Presents an EnumFlagCollection as a typed list of OutGroupEntryA values, for callers that expect
 * the usual collection interface. Add, Clear, Contains, Remove, Count and IsReadOnly pass straight
 * to the wrapped collection, so all state lives there and every holder of that collection sees the
 * same changes. Enumeration, CopyTo, IndexOf, Insert, RemoveAt and the indexer throw
 * NotSupportedException, so foreach, LINQ and index-based code fail on this list.
 */
using FirstFlag = Safe.Core.Container.OutGroupEntryA;
namespace Safety.Configuration
{
    using System;
    using System.Collections;
    using System.Collections.Generic;

    public class FirstFlagList : IList<FirstFlag>, ICollection<FirstFlag>, IEnumerable<FirstFlag>, IEnumerable
    {
        /// <summary>
        /// Held by reference and not copied, so the list keeps no items of its own.
        /// </summary>
        private readonly EnumFlagCollection flags;

        public FirstFlagList(EnumFlagCollection flags)
        {
            this.flags = flags;
        }

        public IEnumerator<FirstFlag> GetEnumerator()
        {
            throw new NotSupportedException();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        public void Add(FirstFlag item)
        {
            this.flags.Add(item);
        }

        public void Clear()
        {
            this.flags.Clear();
        }

        public bool Contains(FirstFlag item)
        {
            return this.flags.Contains(item);
        }

        public void CopyTo(FirstFlag[] array, int arrayIndex)
        {
            throw new NotSupportedException();
        }

        public bool Remove(FirstFlag item)
        {
            return this.flags.Remove(item);
        }

        public int Count
        {
            get
            {
                // Passes through to the wrapped collection, so wrapping a Group5 to Group8 adapter
                // makes this throw NotSupportedException.
                return this.flags.Count;
            }
        }

        public bool IsReadOnly
        {
            get
            {
                return this.flags.IsReadOnly;
            }
        }

        public int IndexOf(FirstFlag item)
        {
            throw new NotSupportedException();
        }

        public void Insert(int index, FirstFlag item)
        {
            throw new NotSupportedException();
        }

        public void RemoveAt(int index)
        {
            throw new NotSupportedException();
        }

        public FirstFlag this[int index]
        {
            get
            {
                throw new NotSupportedException();
            }
            set
            {
                throw new NotSupportedException();
            }
        }
    }
}
