using Gartelix.Errors;
using Gartelix;
using System.Collections.Generic;
using System.Windows.Forms;

using System.Threading;  //necessary for thread ID's

namespace Gartelix
{
    /// <summary>
    /// Create a generic circular buffer (by-valued elements) for the most recent sample where old data disappears first according to time
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class CircularBuffer<T>
    {
        /// <summary>
        /// Fixed at construction; a size of 0 makes every Add and Remove index out of range.
        /// </summary>
        private int s32_length;             /* length of the circular buffer */
        /// <summary>
        /// Ranges over 0..length; equal to length means the next write wraps to slot 0.
        /// </summary>
        private int s32_index;              /* current index of next location to write to */
        /// <summary>
        /// Starts at 0 with the first write, so the first Remove returns the first item added.
        /// </summary>
        private int s32_indexOldest;
        private T[] ta_items = null;        /* the array handle itself to manage directly */

        /// <summary>
        /// Primary constructor for the circular buffer
        /// </summary>
        /// <param name="s32_bufferSize"></param>
        public CircularBuffer(int s32_bufferSize)
        {
            // Slots start as default(T), which is how Remove signals that the buffer is empty.
            this.ta_items = new T[s32_bufferSize];
            this.s32_length = s32_bufferSize;
            this.s32_index = 0;
        }

        /// <summary>
        /// Add an item to the list, data is by value and must be registered from a lambda or a functional calling context
        /// </summary>
        /// <param name="t_item"></param>
        public void Add(T t_item)
        {
            /* lock this region to ensure no integrity violations occur */
            lock(this.ta_items)
            {
                /* are we at the end of the buffer? */
                if(this.s32_index >= this.s32_length)
                {
                    /* reset the buffer manually - this is the wraparound */
                    this.s32_index = 0;
                }

                /* if we are at the oldest data item and it is still held, we overwrite it, so increment the oldest pointer by one */
                // A write into the oldest slot while it holds data (a full buffer) moves the
                // oldest index forward one, so a full buffer drops its oldest item first.
                if(this.s32_index == this.s32_indexOldest && !EqualityComparer<T>.Default.Equals(this.ta_items[this.s32_index], default(T)))
                {
                    /* we are at the oldest index, so pop the item by doing the queue management here */
                    this.s32_indexOldest++;
                }

                /* write the new item s32_index'th position and increment the write pointer */
                this.ta_items[this.s32_index] = t_item;
                this.s32_index++;

                /* are we leaving the last item to the end of the circular buffer? */
                if(this.s32_indexOldest >= this.s32_length)
                {
                    // Wraps the oldest index so it stays within the array.
                    this.s32_indexOldest = 0;
                }
            }
        }

        /// <summary>
        /// Remove the OLDEST item from the list (queue ==> first in, first out)
        /// </summary>
        /// <returns></returns>
        public T Remove()
        {
            /* lock this region to ensure no integrity violations occur */
            lock(this.ta_items)
            {
                // Reading an empty slot returns default(T) and leaves the oldest index where the
                // next write goes.
                T ret = this.ta_items[this.s32_indexOldest];
                if (EqualityComparer<T>.Default.Equals(ret, default(T)))
                {
                    return ret;
                }

                // Clearing the slot is what lets readers detect the end of the data.
                this.ta_items[this.s32_indexOldest] = default(T);

                ++this.s32_indexOldest;
                if (this.s32_indexOldest >= this.s32_length)
                {
                    this.s32_indexOldest = 0;
                }

                return ret;
            }
        }
    }
}
