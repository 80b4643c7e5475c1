/*
 * Pairs two synchronized queues so that producers add to WriteQueue while a consumer drains
 * ReadQueue; Swap exchanges their roles without moving any items.
 */
namespace App
{
    public class DoubleBufferedQueue<T>
    {
        /// <summary>
        /// Starts false, so secondQueue is the read queue and firstQueue the write queue until the
        /// first Swap.
        /// </summary>
        private bool isFirstReadQueue;

        public SynchronizedQueue2<T> ReadQueue
        {
            get
            {
                if (isFirstReadQueue)
                    return firstQueue;
                else
                    return secondQueue;
            }
        }

        public SynchronizedQueue2<T> WriteQueue
        {
            get
            {
                if (isFirstReadQueue)
                    return secondQueue;
                else
                    return firstQueue;
            }
        }

        private SynchronizedQueue2<T> firstQueue = new SynchronizedQueue2<T>();
        private SynchronizedQueue2<T> secondQueue = new SynchronizedQueue2<T>();


        #region Public Method

        /// <summary>
        /// Swaps the read and the write queue.
        /// </summary>
        public void Swap()
        {
            // Both queue objects are locked in one fixed order, first then second, before the flag
            // flips.
            lock (firstQueue)
            {
                lock (secondQueue)
                {
                    if (isFirstReadQueue)
                        isFirstReadQueue = false;
                    else
                        isFirstReadQueue = true;
                }
            }
        }
        #endregion Public Method
    }


}
