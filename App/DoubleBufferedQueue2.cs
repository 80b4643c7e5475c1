/*
 * Keeps two queues and one flag; the flag decides which queue is the write buffer and which is the
 * read buffer, and Swap exchanges their roles.
 */
namespace App
{
   public class DoubleBufferedQueue2<T>
   {
      private bool swapped;
      private readonly SynchronizedQueue<T> first = new SynchronizedQueue<T>();
      private readonly SynchronizedQueue<T> second = new SynchronizedQueue<T>();

      public SynchronizedQueue<T> WriteBuffer
      {
         // At the start swapped is false, so writes go to second and reads come from first.
         get { return swapped ? first : second; }
      }

      public SynchronizedQueue<T> ReadBuffer
      {
         get { return swapped ? second : first; }
      }

      public void Swap()
      {
         // Takes the locks in the order first, then second; other code that locks both must use
         // the same order.
         lock (first)
         {
            lock (second)
            {
               swapped = !swapped;
            }
         }
      }
   }
}
