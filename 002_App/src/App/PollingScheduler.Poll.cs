using System;
using System.Threading;
using SoloController;

namespace App
{
    public sealed partial class PollingChannel
    {
        /// <summary>
        /// Forgets a query whose answer was lost with the link.
        /// </summary>
        public void Reset()
        {
            Interlocked.Exchange(ref activeCount, 0L);
        }

        /// <summary>
        /// Runs the channel's query unless its previous one is still unanswered; the answer goes to
        /// the channel's handler.
        /// </summary>
        public void Poll()
        {
            if (Interlocked.CompareExchange(ref activeCount, 1L, 0L) != 0L)
            {
                return;
            }
            callback(message =>
            {
                Interlocked.Exchange(ref activeCount, 0L);
                handler(message);
            });
        }
    }

    /// <summary>
    /// Polls the printer's odometers and system data when the link comes up and then every 10 s,
    /// and keeps them in the statistics counters: VersionMajor = run-time seconds, VersionMinor =
    /// build-time seconds, VersionBuild = gender, VersionRevision = serial number.
    /// </summary>
    public sealed partial class PollingScheduler
    {
        /// <summary>
        /// The link changed state, or the poll timer fired.
        /// </summary>
        private void bdf(object sender, EventArgs e)
        {
            lock (bdb)
            {
                if (bcw == null)
                {
                    bcw = new System.Timers.Timer(bcr);
                    bcw.AutoReset = true;
                    bcw.Elapsed += new System.Timers.ElapsedEventHandler(bdf);
                }
                bcy = true;
                if (!bcx)
                {
                    bcw.Enabled = true;
                }
            }
            Interlocked.Increment(ref bcz);
            foreach (PollingChannel channel in bcv)
            {
                if (sender == bcs) channel.Reset();
                channel.Poll();
            }
        }

        /// <summary>
        /// Odometers: run-time seconds, build-time seconds.
        /// </summary>
        private void bdf(MessageBuffer message)
        {
            if (message.ErrorCode != ErrorCode.eSuccess)
            {
                Interlocked.Increment(ref bda);
                return;
            }
            bcu.VersionMajor = message[LevelIndex.DataStart];
            bcu.VersionMinor = message[LevelIndex.DataStart + 1];
        }

        /// <summary>
        /// System data: serial number, gender.
        /// </summary>
        private void bdh(MessageBuffer message)
        {
            if (message.ErrorCode != ErrorCode.eSuccess)
            {
                Interlocked.Increment(ref bda);
                return;
            }
            bcu.VersionRevision = message[LevelIndex.DataStart];
            bcu.VersionBuild = message[LevelIndex.DataStart + 1];
        }

        /// <summary>
        /// Polls now, outside the 10 s rhythm.
        /// </summary>
        public void Refresh()
        {
            foreach (PollingChannel channel in bcv)
            {
                channel.Poll();
            }
        }

        private void Dispose(bool disposing)
        {
            if (bcs != null)
            {
                bcs.StatusChanged -= new EventHandler(bdf);
            }
            lock (bdb)
            {
                bcy = false;
                if (bcw != null)
                {
                    bcw.Enabled = false;
                    if (disposing)
                    {
                        bcw.Dispose();
                    }
                    bcw = null;
                }
            }
        }
    }
}
