using System;
using System.IO;
using SoloController;

namespace App
{
    /// <summary>
    /// Streams one toolpath file to the printer and runs it: DeleteLUT (drop the old copy),
    /// ReadFileTP, AllocTP, LoadTP (sector by sector), RunTP; Complete when the printer reports
    /// the toolpath complete. Each step waits 5 s for the printer's answer; the second wait that
    /// runs out fails the task.
    /// </summary>
    public sealed partial class TrajectoryTask
    {
        /// <summary>
        /// Bytes per toolpath sector sent in one packet.
        /// </summary>
        private const int SectorSize = 2048;

        /// <summary>
        /// Starts streaming; the task is finished when IsFinished turns true.
        /// </summary>
        public void Start()
        {
            lock (ben)
            {
                bdv = (int)bdp;
                bec = false;
                beb = SoloErrorCode.Success;
                bea = ErrorCode.eSuccess;
                bet = 0u;
                beu = 0u;
                bfc(TPState.DeleteLUT);
            }
            bdu.Delete((uint)bdt, OnDeleted);
        }

        public void Pause(bool pause)
        {
            bdu.Command(pause ? OpCode.ePause : OpCode.eContinue, OnReply);
        }

        public void Abort()
        {
            lock (ben)
            {
                if (bec) return;
                bdw = true;
            }
            bdu.Command(OpCode.eAbort, OnReply);
        }

        /// <summary>
        /// The printer's events: toolpath complete ends the run.
        /// </summary>
        public void OnEvent(MessageBuffer message)
        {
            if (message.EventCode != EventCode.eToolpathComplete || message[LevelIndex.DataStart] != (uint)bdt) return;
            lock (ben)
            {
                if (bec || bdx != TPState.RunTP) return;
                ErrorCode result = (ErrorCode)(int)message[LevelIndex.DataStart + 1];
                if (bdw || result == ErrorCode.eKilled)
                {
                    beb = SoloErrorCode.AbortRequested;
                    bfd(TPState.Aborted);
                }
                else if (result != ErrorCode.eSuccess)
                {
                    bea = result;
                    beb = SoloErrorCode.PrinterCmdFail;
                    bfd(TPState.Failed);
                }
                else
                {
                    bfd(TPState.Complete);
                }
            }
        }

        private void OnDeleted(MessageBuffer message)
        {
            // A toolpath that is not there yet needs no deleting.
            lock (ben)
            {
                if (bec) return;
                beo.Stop();
                bfc(TPState.ReadFileTP);
                try
                {
                    bee = File.ReadAllBytes(bdq);
                }
                catch (Exception)
                {
                    beb = SoloErrorCode.TPFileReadErr;
                    bfd(TPState.Failed);
                    return;
                }
                beg = (uint)bee.Length;
                beh = 0u;
                bfc(TPState.AllocTP);
            }
            bdu.AllocateToolpath((uint)bdt, beg, OnAllocated);
        }

        private void OnAllocated(MessageBuffer message)
        {
            if (!Succeeded(message)) return;
            lock (ben)
            {
                bfc(TPState.LoadTP);
            }
            SendSector();
        }

        private void SendSector()
        {
            int offset;
            int count;
            lock (ben)
            {
                if (bec) return;
                offset = (int)beh;
                count = Math.Min(SectorSize, bee.Length - offset);
                beo.Stop();
                beo.Start();
            }
            if (count <= 0)
            {
                lock (ben)
                {
                    bfc(TPState.RunTP);
                }
                bdu.RunToolpath((uint)bdt, OnRunStarted);
                return;
            }
            bdu.LoadToolpathSector((uint)bdt, (uint)offset, bee, offset, count, OnSectorLoaded);
        }

        private void OnSectorLoaded(MessageBuffer message)
        {
            if (!Succeeded(message)) return;
            lock (ben)
            {
                ++bet;
                beh += (uint)Math.Min(SectorSize, bee.Length - (int)beh);
            }
            SendSector();
        }

        private void OnRunStarted(MessageBuffer message)
        {
            if (!Succeeded(message)) return;
            lock (ben)
            {
                // The run itself may take long; its end comes as an event.
                beo.Stop();
            }
        }

        private void OnReply(MessageBuffer message)
        {
            if (message.ErrorCode != ErrorCode.eSuccess)
            {
                lock (ben) { ++beu; }
            }
        }

        private bool Succeeded(MessageBuffer message)
        {
            lock (ben)
            {
                if (bec) return false;
                beo.Stop();
                if (message.ErrorCode == ErrorCode.eSuccess) return true;
                ++beu;
                bea = message.ErrorCode;
                beb = SoloErrorCode.PrinterCmdFail;
                bfd(TPState.Failed);
                return false;
            }
        }

        /// <summary>
        /// A step got no answer in time: it waits again while retries are left.
        /// </summary>
        private void bfb(object sender, System.Timers.ElapsedEventArgs e)
        {
            lock (ben)
            {
                --bdv;
                bfb();
                if (!bec) beo.Start();
            }
        }

        /// <summary>
        /// Fails the task when it has no retries left.
        /// </summary>
        private void bfb()
        {
            if (bdv <= 0 && !bec)
            {
                bea = ErrorCode.eTimeout;
                beb = SoloErrorCode.USBCommErr;
                bfd(TPState.Failed);
            }
        }

        /// <summary>
        /// Moves to a working step and tells the listeners.
        /// </summary>
        private void bfc(TPState state)
        {
            bdx = state;
            beo.Stop();
            if (state != TPState.RunTP) beo.Start();
            System.EventHandler<TimestampEventArgs> handler = bey;
            if (handler != null) handler(this, new TimestampEventArgs());
        }

        /// <summary>
        /// Ends the task in an outcome state.
        /// </summary>
        private void bfd(TPState state)
        {
            bdx = state;
            bec = true;
            beo.Stop();
            bee = null;
            System.EventHandler<TimestampEventArgs> handler = bey;
            if (handler != null) handler(this, new TimestampEventArgs());
        }

        public TPState State
        {
            get { lock (ben) { return bdx; } }
        }

        private void Dispose(bool disposing)
        {
            lock (ben)
            {
                if (disposing && beo != null)
                {
                    beo.Stop();
                    beo.Dispose();
                }
            }
        }
    }
}
