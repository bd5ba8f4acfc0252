/*
 * A single background worker turns device progress and link-status events into reads of the status
 * block. Events only set pendingSignal and wake the worker, so several events before the worker
 * runs lead to one header read. The worker waits on readDone after each request, which OnHeader or
 * OnBlock sets when the exchange ends. lastSequence is updated only after a full block was
 * written, so a failed read is retried on the next event.
 */
using System;
using System.Threading;
using ShdMem;

namespace App
{
    /// <summary>
    /// Copies the printer's status block (VLCW) into shared memory: whenever the device reports
    /// progress, the worker reads the block header; a new sequence number means a new block, which
    /// is read and written to the ring buffer, and Updated is raised.
    /// </summary>
    public sealed partial class SharedMemoryMonitor
    {
        private readonly RingBuffer<ShdMem.VLCW_Shm> shmBuffer;
        private readonly AutoResetEvent readDone = new AutoResetEvent(false);
        private bool disposed;

        private void OnProgressChanged(object sender, EventArgs e)
        {
            Interlocked.Exchange(ref pendingSignal, 1L);
            StartWorker();
            wakeEvent.Set();
        }

        /// <summary>
        /// The link came up or went down: the next block is new whatever its sequence.
        /// </summary>
        private void OnStatusChanged(object sender, EventArgs e)
        {
            // -1 cannot equal any sequence read from the header, which is an unsigned 32-bit value
            // held in a long, so the next header always counts as new.
            Interlocked.Exchange(ref lastSequence, -1L);
            OnProgressChanged(sender, e);
        }

        private void StartWorker()
        {
            lock (syncRoot)
            {
                // At most one worker is started, and none after Dispose or without a file
                // transfer.
                if (workerThread != null || disposed || fileTransfer == null) return;
                workerThread = new Thread(Work);
                workerThread.IsBackground = true;
                workerThread.Name = "SharedMemoryMonitor";
                workerThread.Start();
            }
        }

        private void Work()
        {
            while (true)
            {
                wakeEvent.WaitOne();
                lock (syncRoot)
                {
                    if (disposed) return;
                }
                // A wake that finds no pending signal issues no read.
                if (Interlocked.Exchange(ref pendingSignal, 0L) == 0L) continue;
                fileTransfer.ReadHeader(OnHeader);
                // A lost reply must not stop the updates for good.
                readDone.WaitOne(2000);
            }
        }

        private void OnHeader(byte[] header)
        {
            if (header.Length < 8)
            {
                Interlocked.Exchange(ref errorState, 1L);
                readDone.Set();
                return;
            }
            // Both header fields are read in the host's byte order: the sequence at offset 0, the
            // block length at offset 4.
            long sequence = BitConverter.ToUInt32(header, 0);
            uint length = BitConverter.ToUInt32(header, 4);
            if (sequence == Interlocked.Read(ref lastSequence) || length > MaxBufferBytes)
            {
                readDone.Set();
                return;
            }
            // At most structSize bytes are requested; a header length shorter than structSize
            // yields a short block that OnBlock rejects with errorState set.
            fileTransfer.Read(0u, Math.Min(length, structSize), block => OnBlock(block, sequence));
        }

        private void OnBlock(byte[] block, long sequence)
        {
            try
            {
                if (block.Length != structSize)
                {
                    Interlocked.Exchange(ref errorState, 1L);
                    return;
                }
                Interlocked.Exchange(ref errorState, 0L);
                shmBuffer.Write(block);
                Interlocked.Exchange(ref lastSequence, sequence);
                Interlocked.Increment(ref readCount);
                Interlocked.Increment(ref updateCount);
                EventHandler handler = updatedHandler;
                if (handler != null) handler(this, EventArgs.Empty);
            }
            finally
            {
                // Set on every path, including a rejected block or a handler exception, so the
                // worker does not wait out its 2 s timeout.
                readDone.Set();
            }
        }

        private void Dispose(bool disposing)
        {
            Thread worker;
            lock (syncRoot)
            {
                if (disposed) return;
                disposed = true;
                worker = workerThread;
            }
            if (statusNotifier != null)
            {
                statusNotifier.ProgressChanged -= OnProgressChanged;
                statusNotifier.StatusChanged -= OnStatusChanged;
            }
            wakeEvent.Set();
            // Setting wakeEvent lets the worker see disposed and return; the join is skipped when
            // Dispose runs on the worker itself, where it would wait on its own thread.
            if (disposing && worker != null && worker != Thread.CurrentThread) worker.Join(2000);
        }
    }
}
