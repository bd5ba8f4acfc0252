/*
 * Backs IPathValidator with its own random generator, a bucket drawn at creation and an empty map
 * of string builders keyed by int.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace App
{
    internal sealed partial class MessageBufferStore : IPathValidator
    {
        private int bucket;
        private Random random;
        private Dictionary<int, StringBuilder> buffers;
        private bool flushed;
        private object syncRoot = new object();

        public MessageBufferStore()
        {
            lock ( syncRoot )
            {
                DateTime now = DateTime.Now;
                // The seed is the current millisecond (0 to 999), so stores created in the same
                // millisecond draw the same sequence.
                random = new Random( now.Millisecond );
                // Next(99) yields 0 to 98, so the bucket is 0, 1 or 2 with equal odds; for
                // example, 47 gives 2.
                bucket = random.Next( 99 ) % 3;
                buffers = new Dictionary<int, StringBuilder>();
                flushed = false;
            }
        }
    }
}
