/*
 * First-in, first-out queue where every operation locks the internal list, so single calls from
 * several threads never interleave.
 */
using System.Collections.Generic;

namespace App
   {
   public class SynchronizedQueue<T>
   {
      private readonly LinkedList<T> items = new LinkedList<T>();

      public void Enqueue(T item)
      {
         lock (items)
         {
            items.AddLast(item);
         }
      }

      public T Dequeue()
      {
         lock (items)
         {
            if (items.Count <= 0)
               return default(T);

            var x = items.First.Value;
            items.RemoveFirst();
            return x;
         }
      }

      public int Count
      {
         get
         {
            // The count can change as soon as the lock is released.
            lock (items)
               return items.Count;
         }
      }

      public void Clear()
      {
         lock (items)
         {
            items.Clear();
         }
      }
   }
}
