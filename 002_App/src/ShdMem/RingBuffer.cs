using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace ShdMem
{
    /// <summary>
    /// The sides that attach to a shared-memory segment: the controller service reads it, the
    /// service's device side (ServiceController) writes it.
    /// </summary>
    public enum ShmClient
    {
        ControllerSvc,
        ServiceController
    }

    /// <summary>
    /// The status block (VLCW) as it lies in the shared-memory segment.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct VLCW_Shm
    {
        public VLCW.VLCWstruct Block;
    }

    /// <summary>
    /// A ring of blocks of T shared by every client in the process: the writer appends blocks,
    /// each reader takes the newest one or the next it has not read.
    /// </summary>
    public sealed class RingBuffer<T> where T : struct
    {
        private static readonly object segmentLock = new object();
        private static readonly List<byte[]> slots = new List<byte[]>();
        private static long written;
        private static int capacity = 1;

        private long readPosition;

        public RingBuffer(int slotCount, ShmClient client)
        {
            lock (segmentLock)
            {
                if (slotCount > capacity)
                {
                    capacity = slotCount;
                }
                readPosition = written;
            }
        }

        public int BlockSize
        {
            get { return Marshal.SizeOf(typeof(T)); }
        }

        /// <summary>
        /// True once a writer has put a block into the segment.
        /// </summary>
        public bool IsAttached
        {
            get
            {
                lock (segmentLock)
                {
                    return written > 0;
                }
            }
        }

        public void Write(byte[] block)
        {
            byte[] copy = new byte[BlockSize];
            Buffer.BlockCopy(block, 0, copy, 0, Math.Min(block.Length, copy.Length));
            lock (segmentLock)
            {
                if (slots.Count < capacity)
                {
                    slots.Add(copy);
                }
                else
                {
                    slots[(int)(written % capacity)] = copy;
                }
                ++written;
            }
        }

        /// <summary>
        /// Copies the newest block (latest) or the oldest block this reader has not read yet into
        /// block. Returns false, leaving block as it is, when there is nothing to read.
        /// </summary>
        public bool Read(byte[] block, bool latest)
        {
            lock (segmentLock)
            {
                if (written == 0 || (!latest && readPosition >= written))
                {
                    return false;
                }
                long position = latest ? written - 1 : Math.Max(readPosition, written - slots.Count);
                byte[] source = slots[(int)(position % capacity)];
                Buffer.BlockCopy(source, 0, block, 0, Math.Min(block.Length, source.Length));
                readPosition = position + 1;
                return true;
            }
        }
    }
}
