/*
 * Keeps the shared printer status, cassette pair and odometer, each with its own reader-writer
 * lock. Changes run a caller's action on the live object under the write lock, and text answers
 * are written under the read lock.
 */
namespace App.Shared {
    using System;
    using System.IO;
    using System.Threading;

    public sealed partial class StateCoordinator
    {
        /// <summary>
        /// Runs update on the printer status under its write lock.
        /// </summary>
        public void UpdateStatus(Action<PrinterStatus> update) {
            Update(statusLock, status, update);
        }

        public void UpdateCassettes(Action<CassettePair> update) {
            Update(cassettesLock, cassettes, update);
        }

        public void UpdateOdometer(Action<MaterialOdometer> update) {
            Update(odometerLock, odometer, update);
        }

        /// <summary>
        /// Writes the printer status as text under its read lock.
        /// </summary>
        public void WriteStatus(TextWriter writer) {
            Write(statusLock, status, writer);
        }

        public void WriteCassettes(TextWriter writer) {
            Write(cassettesLock, cassettes, writer);
        }

        public void WriteOdometer(TextWriter writer) {
            Write(odometerLock, odometer, writer);
        }

        /// <summary>
        /// The action gets the shared object itself, not a copy, so its changes are exactly what
        /// later Write calls see. The finally releases the lock even when the action throws;
        /// otherwise every later reader and writer of that item would block.
        /// </summary>
        private static void Update<T>(ReaderWriterLockSlim itemLock, T item, Action<T> update) {
            itemLock.EnterWriteLock();
            try {
                update(item);
            }
            finally {
                itemLock.ExitWriteLock();
            }
        }

        /// <summary>
        /// Several answers may hold the read lock at once, and an Update of the same item waits for
        /// them, so a reader never sees half a change. Separate locks per item keep a slow cassette
        /// update from holding up a status answer.
        /// </summary>
        private static void Write(ReaderWriterLockSlim itemLock, IWritable item, TextWriter writer) {
            itemLock.EnterReadLock();
            try {
                item.Write(writer);
            }
            finally {
                itemLock.ExitReadLock();
            }
        }
    }
}
