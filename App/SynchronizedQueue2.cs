using System;
using System.Collections.Generic;
using System.Linq;

namespace App
{
    /// <summary>
    /// Thread-safe FIFO; every member locks the internal list so calls from different threads do
    /// not interleave.
    /// </summary>
    public class SynchronizedQueue2<T>
    {
        private LinkedList<T> items = new LinkedList<T>();

        #region Public Method

        /// <summary>
        /// Adds an item to the end of the queue.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <returns>true if the item was added.</returns>
        public bool Enqueue(T item)
        {
            lock (items)
            {
                try
                {
                    items.AddLast(item);
                    return true;
                }catch(Exception)
                {
                }
                return false;
            }
        }

        /// <summary>
        /// Removes and returns the first item of the queue.
        /// </summary>
        /// <returns>The first item, or the default value if the queue is empty.</returns>
        public T Dequeue()
        {
            lock (items)
            {
                // An empty queue returns default(T), so for value types or queued nulls this
                // cannot be told apart from an empty queue.
                if (items.Count > 0)
                {
                    T item = items.First.Value;
                    items.RemoveFirst();
                    return item;
                }

                // No more items available
                return default(T);
            }
        }

        /// <summary>
        /// Gets the number of queued items.
        /// </summary>
        /// <value>
        /// The number of queued items.
        /// </value>
        public int Count
        {
            get
            {
                lock (items)
                {
                    return items.Count;
                }
            }
        }

        /// <summary>
        /// Removes all items from the queue.
        /// </summary>
        public void Clear()
        {
            lock (items)
            {
                items.Clear();
            }
        }

        #endregion Public Method
    }
}
