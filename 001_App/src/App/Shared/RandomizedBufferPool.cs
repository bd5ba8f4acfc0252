using System;
using System.Collections.Generic;
using System.Text;

namespace App.Shared
{
    internal sealed class RandomizedBufferPool : ILabeled
    {
        private int selector;
        private Random generator;
        private Dictionary<int, StringBuilder> buffers;
        private bool busy;
        private object syncRoot = new object();

        public RandomizedBufferPool()
        {
            // Lock scope: it is held while the constructor runs, and GetLabel is the only other
            // member that takes it.
            lock (syncRoot)
            {
                // The seed is the hash of the current local time, so two pools created within the
                // same clock tick can get the same sequence.
                generator = new Random(DateTime.Now.GetHashCode());
                // Next(99) returns 0 to 98, and % 3 maps that to 0, 1 or 2. For example, 47 % 3 =
                // 2.
                selector = generator.Next(99) % 3;
                buffers = new Dictionary<int, StringBuilder>();
                busy = false;
            }
        }

        /// <summary>
        /// The label is the libTxt text picked by the selector, fetched once. Those texts are
        /// hidden: text N stands for the placeholder "LT" + N.
        /// </summary>
        public string GetLabel()
        {
            lock (syncRoot)
            {
                StringBuilder buffer;
                if (!buffers.TryGetValue(selector, out buffer))
                {
                    buffer = new StringBuilder("LT" + selector);
                    buffers[selector] = buffer;
                }
                return buffer.ToString();
            }
        }
    }
}
