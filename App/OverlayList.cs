/*
 * Builds a read-only view of a source list with an item inserted, replaced or removed at given
 * indices, the mode chosen by a LogLevel2 value. The result is computed once in the constructor
 * and cached, so every read member answers from that copy and later changes to the source do not
 * show. Every mutating member throws InvalidOperationException, and SourceSnapshot returns a fresh
 * copy of the current source.
 */
#region using

using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

#endregion

namespace App
{
    public class OverlayList<T> : IList<T>
    {
        private readonly IList<T> oData;
        private readonly IList<int> oIndicies;
        /// <summary>
        /// Info inserts oDataItem, Debug overwrites with it and Error removes; any other value
        /// leaves the copy unchanged.
        /// </summary>
        private readonly LogLevel2 eChangeType;
        private readonly T oDataItem;
        private readonly IList<T> oCachedValue;

        public OverlayList(IList<T> oData, IList<int> oIndicies = null,
            LogLevel2 eChangeType = LogLevel2.Debug, T oDataItem = default(T))
        {
            this.oData = oData;
            this.oIndicies = oIndicies;
            this.eChangeType = eChangeType;
            this.oDataItem = oDataItem;

            this.oCachedValue = getData();
        }

        private IList<T> getData()
        {
            List<T> oFinalData = null;
            if (eChangeType == LogLevel2.Info)
            {
                oFinalData = new List<T>();
                int j = 0;
                // The bound is the source count plus the index count. Example: source [a,b,c] with
                // indices [1,3] and item x gives a, x, b, x, c.
                for (int i = 0; i < oData.Count + (oIndicies != null ? oIndicies.Count : 0); i++)
                {
                    T oDataToAdd;
                    if (oIndicies != null && oIndicies.Contains(i))
                        oDataToAdd = oDataItem;
                    else
                    {
                        // Stops once the source runs out, so an index beyond the combined length
                        // is dropped: source [a] with index [5] yields just [a].
                        if (j >= oData.Count)
                            break;
                        oDataToAdd = oData[j];
                        j++;
                    }

                    oFinalData.Add(oDataToAdd);
                }
            }
            else
            {
                oFinalData = new List<T>(oData);
                int j = 0;
                // Null indices mean no change, so Debug and Error then return a plain copy.
                foreach (int i in oIndicies ?? new List<int>())
                {
                    switch (eChangeType)
                    {
                        case LogLevel2.Debug:
                            // An index outside the copy throws ArgumentOutOfRangeException from
                            // the List indexer.
                            oFinalData[i] = oDataItem;
                            break;
                        case LogLevel2.Error:
                            // j counts earlier removals, so indices name positions in the source
                            // and must ascend: source [a,b,c,d] with indices [1,3] removes at 1,
                            // then at 2, leaving [a,c].
                            oFinalData.RemoveAt(i - j);
                            break;
                    }
                    j++;
                }
            }

            return oFinalData;
        }

        public IEnumerator<T> GetEnumerator()
        {
            return oCachedValue.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        public void Add(T item)
        {
            throw new InvalidOperationException("read only");
        }

        public void Clear()
        {
            throw new InvalidOperationException("read only");
        }

        public bool Contains(T item)
        {
            return oCachedValue.Contains(item);
        }

        public void CopyTo(T[] array, int arrayIndex)
        {
            oCachedValue.CopyTo(array, arrayIndex);
        }

        public bool Remove(T item)
        {
            throw new InvalidOperationException("read only");
        }

        public int Count
        {
            get { return oCachedValue.Count; }
        }

        public bool IsReadOnly
        {
            get { return true; }
        }

        public int IndexOf(T item)
        {
            return oCachedValue.IndexOf(item);
        }

        public void Insert(int index, T item)
        {
            throw new InvalidOperationException("read only");
        }

        public void RemoveAt(int index)
        {
            throw new InvalidOperationException("read only");
        }

        public T this[int index]
        {
            get
            {
                return oCachedValue[index];
            }
            set
            {
                throw new InvalidOperationException("read only");
            }
        }

        public IList<T> SourceSnapshot
        {
            get
            {
                return new List<T>(this.oData);
            }
        }
    }
}
