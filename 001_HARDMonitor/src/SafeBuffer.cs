using System;
using System.Collections.Generic;

namespace HARDMonitor
{
    /// <summary>
    /// An implementation of a buffer queue to be used with multi-threaded applications.
    /// </summary>
    /// <typeparam name="T">Generic stored object; can also be a C# primitive type!</typeparam>
    public class SafeBuffer<T>
    {
        #region Private instances

        private Queue<T> m_tQueue;

        #endregion

        #region Public instances

        /// <summary>
        /// A syncronization object for all threads to follow to avoid write collisions.
        /// An object thrown into the collection might be influenced by remote threads in order to have their parallel work on a common buffer synchronized.
        /// </summary>
        public readonly Object SyncRoot = new Object();

        #endregion

        /// <summary>
        /// Default constructor for the syncronized buffer.
        /// </summary>
        public SafeBuffer()
        {
            m_tQueue = new Queue<T>();
        }


        #region Buffer public availabilities

        /// <summary>
        /// Inserts a new element into the ThreadSafeBuffer structure.
        /// </summary>
        /// <param name="newObject">Element to be throughn within the buffer.</param>
        public void Add(T newObject)
        {
            if (System.Threading.Monitor.TryEnter(SyncRoot, System.Threading.Timeout.Infinite))
            {
                m_tQueue.Enqueue(newObject);       //inserts the new element into the queue

                System.Threading.Monitor.Pulse(SyncRoot);
                System.Threading.Monitor.Exit(SyncRoot);
            }

        }

        /// <summary>
        /// Inserts a range of objects within the safe buffer.
        /// </summary>
        /// <param name="objectArray">An array of elements to be added to the buffer.</param>
        public void AddRange(T[] objectArray)
        {
            if (System.Threading.Monitor.TryEnter(SyncRoot, System.Threading.Timeout.Infinite))
            {
                foreach (T obj in objectArray)
                    m_tQueue.Enqueue(obj);       //inserts the new element into the queue

                System.Threading.Monitor.Pulse(SyncRoot);
                System.Threading.Monitor.Exit(SyncRoot);
            }
        }

        /// <summary>
        /// Takes out the first available object from the buffer.
        /// </summary>
        /// <returns>The first element within the FIFO queue.</returns>
        public T RemoveFirst()
        {
            T firstObject;

            firstObject = default(T);       //returns a null value due to default(T)

            if (System.Threading.Monitor.TryEnter(SyncRoot, System.Threading.Timeout.Infinite))
            {
                try
                {
                    while (m_tQueue.Count == 0)
                    {
                        System.Threading.Monitor.Wait(SyncRoot);        //nothing to dequeue, so wait untill something's available
                        System.Threading.Monitor.PulseAll(SyncRoot);    //Make sure everyone waiting continues
                    }

                    firstObject = m_tQueue.Dequeue();       //just as it says

                    System.Threading.Monitor.PulseAll(SyncRoot);    //Makes sure that everyone waiting agains starts pooling
                }
                finally
                {
                    System.Threading.Monitor.Exit(SyncRoot);
                }
            }

            return firstObject;     //returns the read value
        }

        /// <summary>
        /// Clones the current buffer element order into an array for further use and processes exempt of required copy-safety.
        /// </summary>
        /// <returns>An array of the objects currently queued.</returns>
        public T[] ToArray()
        {
            if (System.Threading.Monitor.TryEnter(SyncRoot, System.Threading.Timeout.Infinite))
            {
                T[] queuedObjects = m_tQueue.ToArray();

                System.Threading.Monitor.Exit(SyncRoot);

                return queuedObjects;
            }
            else return null;
        }


        /// <summary>
        /// Exposes the number of objects currently existing in the structure.
        /// </summary>
        public int Count
        {
            get
            {
                int count = 0;

                if (System.Threading.Monitor.TryEnter(SyncRoot, System.Threading.Timeout.Infinite))
                {
                    count = m_tQueue.Count;     //test to determine the size of the queue

                    System.Threading.Monitor.PulseAll(SyncRoot);
                    System.Threading.Monitor.Exit(SyncRoot);
                }

                return count;
            }
        }

        #endregion

    }
}
