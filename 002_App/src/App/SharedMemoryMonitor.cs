/*
 * Monitors shared-memory VLCW data, holding records in a ring buffer of 10000 entries and raising
 * Updated to subscribers. Counters for reads, pending signals, errors and updates are longs read
 * through Interlocked, so readers on other threads see whole values. The workerThread field is
 * inspected under syncRoot. The constructor wires progress and status notifications, logs a
 * warning for each missing dependency, and sizes the VLCW structure from its public field count.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Threading;
using ShdMem;

namespace App
{
    public sealed partial class SharedMemoryMonitor : System.IDisposable
    {
        /// <summary>
        /// 0x80000 is 524,288 bytes.
        /// </summary>
        private const uint MaxBufferBytes = 0x80000u;
        /// <summary>
        /// These defaults equal the initial values of chunkSize, pageSize and headerSize below.
        /// </summary>
        private const uint DefaultChunkSize = 16384u;
        private const uint DefaultPageSize = 512u;
        private const uint DefaultHeaderSize = 64u;
        private const int SeparatorWidth = 80;
        private readonly IStatusNotifier2 statusNotifier;
        private readonly IFileTransfer fileTransfer;
        private readonly uint structSize;
        private uint chunkSize = 16384u;
        private uint pageSize = 512u;
        private uint headerSize = 64u;
        private long readCount = 0L;
        /// <summary>
        /// A non-zero value means a signal is pending; HasPendingSignal reads it atomically.
        /// </summary>
        private long pendingSignal = 0L;
        private long errorState = 0L;
        private long updateCount = 0L;
        private System.Threading.Thread workerThread = null;
        /// <summary>
        /// Created unsignaled; an AutoResetEvent resets itself after releasing a single waiter.
        /// </summary>
        private System.Threading.AutoResetEvent wakeEvent;
        private long lastSequence = -1L;
        private object syncRoot = new object();
        private System.EventHandler updatedHandler;

        /// <summary>
        /// Private parameterless constructor; it leaves both dependencies null and creates no
        /// buffer or event.
        /// </summary>
        SharedMemoryMonitor()
        {

        }

        public SharedMemoryMonitor(IStatusNotifier2 notifier, IFileTransfer transfer)
        {
            statusNotifier = notifier;
            fileTransfer = transfer;
            shmBuffer = new RingBuffer<ShdMem.VLCW_Shm>(10000, ShdMem.ShmClient.ServiceController);
            wakeEvent = new AutoResetEvent(false);
            // Subscribes only when a notifier is present; a null notifier is logged as a warning
            // below instead of throwing.
            if (statusNotifier != null)
            {
                statusNotifier.ProgressChanged += OnProgressChanged;
                statusNotifier.StatusChanged += OnStatusChanged;
            }
            if (statusNotifier == null)
            {
                Log.Write(Log.Category.eWarning, ResourceStrings.Get(36806));
            }
            if (fileTransfer == null)
            {
                Log.Write(Log.Category.eWarning, ResourceStrings.Get(36921));
            }
            // Counts the public fields of VLCWstruct at four bytes each: a struct with 20 public
            // fields gives a structSize of 80.
            FieldInfo[] fields = new VLCW.VLCWstruct().GetType().GetFields();
            structSize = (uint)(fields.Count() * 4);
        }

        private bool HasPendingSignal
        {
            get
            {
                // Interlocked.Read returns the 64-bit value atomically, which a plain long read
                // does not guarantee on 32-bit platforms.
                return Interlocked.Read(ref pendingSignal) != 0L;
            }
        }

        public long ReadCount
        {
            get
            {
                return Interlocked.Read(ref readCount);
            }
        }

        public bool HasErrors
        {
            get
            {
                return Interlocked.Read(ref errorState) != 0L;
            }
        }

        public bool IsRunning
        {
            get
            {
                // Defaults to true, so any thread state other than exactly these three values
                // counts as running.
                bool result = true;
                bool lockTaken = false;
                object lockObject = null;
                try
                {
                    // Holds syncRoot for the whole check; lockTaken ensures Monitor.Exit runs only
                    // if Monitor.Enter actually took the lock.
                    Monitor.Enter(lockObject = syncRoot, ref lockTaken);
                    if (workerThread == null)
                    {
                        result = false;
                    }
                    else if (workerThread.ThreadState == System.Threading.ThreadState.Aborted ||
                        workerThread.ThreadState == System.Threading.ThreadState.Stopped ||
                        workerThread.ThreadState == System.Threading.ThreadState.Unstarted)
                    {
                        result = false;
                    }
                }
                finally
                {
                    if (lockTaken)
                    {
                        Monitor.Exit(lockObject);
                    }
                }
                return result;
            }
        }

        public event System.EventHandler Updated
        {
            add
            {
                // Lock-free subscribe: combine the handler with the current delegate and publish
                // the result with CompareExchange. If another thread changed updatedHandler in
                // between, retry with the value CompareExchange returned.
                System.EventHandler current = updatedHandler;

                System.EventHandler previous;
                System.EventHandler combined;
                do
                {
                    previous = current;
                    combined = (System.EventHandler)System.Delegate.Combine(previous, value);
                    current = System.Threading.Interlocked.CompareExchange(ref updatedHandler, combined, previous);
                } while ((System.Object)current != (System.Object)previous);
            }
            remove
            {
                // Same retry loop for removal. Delegate.Remove returns null once the last handler
                // is gone, and removing a handler that was never added leaves the list unchanged.
                System.EventHandler current = updatedHandler;

                System.EventHandler previous;
                System.EventHandler combined;
                do
                {
                    previous = current;
                    combined = (System.EventHandler)System.Delegate.Remove(previous, value);
                    current = System.Threading.Interlocked.CompareExchange(ref updatedHandler, combined, previous);
                } while ((System.Object)current != (System.Object)previous);
            }
        }

        public void Dispose()
        {
            // Dispose(true) performs the cleanup, then SuppressFinalize tells the GC to skip
            // finalizing this object.
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
