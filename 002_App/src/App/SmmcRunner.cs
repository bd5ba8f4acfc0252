/*
 * Holds an external smmc process and a BackgroundWorker and reports their state through
 * IMachineStatus. The constructor stores the job controller, print settings, channel settings and
 * debug flag, and derives the USB slot value from the base X margin. Task flags are volatile
 * fields that the properties read from other threads. IsReady2 is true only when both the process
 * and the worker are absent or finished.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using SoloController;

namespace App
{
    public sealed partial class SmmcRunner : IMachineStatus, IDisposable
    {
        private const long Controller_UnpausePrintJobRequested_UsbPacketCode = 39;
        private const long Controller_GainControl_UsbPacketCode = 112;
        private const int smmcConnectionInterface = 0;

        private const string smmcServiceName = "smmc";

        private const string smmcExeName = smmcServiceName + ".exe";

        /// <summary>
        /// {0}, {1} and {2} fill -pardir, -outdir and -cmb, each wrapped in quotes so a path with
        /// spaces stays one argument; the V5 form only appends -throttle.
        /// </summary>
        private const string smmcCommandLineArgsFormatString = "-params file -pardir \"{0}\" -outdir \"{1}\" -cmb \"{2}\" -signalJab";
        private const string smmcCommandLineArgsFormatStringV5 = "-params file -pardir \"{0}\" -outdir \"{1}\" -cmb \"{2}\" -signalJab -throttle";

        private const uint smmcProcessFlags = 2147483648;

        private const int _joinExeTimeout = 2000;
        private const int _joinThreadTimeout = 249;

        protected IPrintSettings source;

        /// <summary>
        /// volatile makes each read see the latest write from another thread, but reading several
        /// of these flags together is not atomic.
        /// </summary>
        private volatile int taskCoOpState;
        private volatile bool performingTask;
        private volatile bool taskCompleted;
        private volatile bool terminateRequest;
        private volatile bool debugMode;

        private BackgroundWorker processThread;

        private Process smmcProcess;
        private SoloErrorCode errorCode;

        private int usbAddressWithCOslot;

        private int smmcHaltTimeout;

        private Semaphore messageQueuePopWait;
        private EventWaitHandle m_jabSmmcProcessThreadAbortEvent;

        public SmmcRunner( JobController jobController, IPrintSettings printSettings, IChannelSettings channelSettings, bool debugMode )
        {
            smmcHaltTimeout = 1000;

            this.jobController = jobController;
            this.source = printSettings;
            this.channelSettings = channelSettings;
            this.debugMode = debugMode;

            // Only a strictly positive margin selects 1; zero, a negative value or NaN selects 0,
            // so 0.5 gives 1 and 0 gives 0.
            if ( source.BaseMarginX > 0d )
            {
                usbAddressWithCOslot = 1;
            }
            else
            {
                usbAddressWithCOslot = 0;
            }
        }

        private static readonly string exeFolderPath = Path.GetDirectoryName( Assembly.GetExecutingAssembly().Location );
        /// <summary>
        /// Resolves to the same file name as smmcExeName, in the folder of the running assembly.
        /// </summary>
        private static readonly string smmcPath = Path.Combine( exeFolderPath, "smmc.exe" );

        public void Dispose()
        {
            DisposeUnmanagedResources( true );
            GC.SuppressFinalize( this );
        }

        #region Solidium Controller Interface

        public bool IsProcessFinished
        {
            get
            {
                bool result = true;
                // When no process has been started, it counts as finished.
                if ( smmcProcess != null )
                {
                    result = smmcProcess.HasExited;
                }

                return result;
            }
        }

        public bool IsWorkerIdle
        {
            get
            {
                bool result = true;
                if ( processThread != null )
                {
                    if ( processThread.IsBusy )
                    {
                        result = false;
                    }
                }

                return result;
            }
        }

        public bool IsRunning2
        {
            get
            {
                return performingTask;
            }
        }

        public bool IsCompleted
        {
            get
            {
                return taskCompleted;
            }
        }

        /// <summary>
        /// gets the percentage done on the current task
        /// </summary>
        public int Percent
        {
            get
            {
                // While no task is running the result is 0 whatever taskCoOpState holds, so a
                // leftover 57 reads as 0.
                if ( !performingTask )
                {
                    return (0);
                }
                return (taskCoOpState);
            }
        }

        public string SourcePath
        {
            get
            {
                return jobController.CombinedJobFilePath;
            }
        }

        public SoloErrorCode ErrorCode
        {
            get
            {
                return errorCode;
            }
        }

        public bool IsReady2
        {
            get
            {
                // Combines both checks, so either a live process or a busy worker keeps this
                // false.
                return (IsProcessFinished && IsWorkerIdle);
            }
        }
        #endregion Solidium Controller Interface
    }
}
