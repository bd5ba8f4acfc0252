/*
 * Small partial members of several classes. StatisticsCounters exposes its counters through
 * IVersioned, CmbJobTracker keeps a paused-time total, ResultRetriever pulls self-test results
 * block by block into a config sink, ErrorCatalog2 collects such results with their status text,
 * ProcessRunner runs an external tool, and SmmcRunner maps IMachineStatus onto its own properties.
 * ResultRetriever's chain runs through its OnResult callback: each reply either ends the retrieval
 * or requests the next block, with syncRoot released before the next request.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using SoloController;

namespace App
{
    public sealed partial class StatisticsCounters
    {
        /// <summary>
        /// Each IVersioned member reads and writes one counter: VersionMajor is StepCount,
        /// VersionMinor ErrorCount, VersionBuild RetryCount and VersionRevision AbortCount.
        /// </summary>
        uint IVersioned.VersionMajor { get { return StepCount; } set { StepCount = value; } }
        uint IVersioned.VersionMinor { get { return ErrorCount; } set { ErrorCount = value; } }
        uint IVersioned.VersionBuild { get { return RetryCount; } set { RetryCount = value; } }
        uint IVersioned.VersionRevision { get { return AbortCount; } set { AbortCount = value; } }
    }

    public sealed partial class CmbJobTracker
    {
        /// <summary>
        /// A user pause starts the paused clock; the time properties leave it out.
        /// </summary>
        private void OnUserPaused(object sender, UserInitiatedEventArgs e)
        {
            lock (syncRoot)
            {
                // DateTime.MinValue marks no pause in progress, so a second pause event keeps the
                // first start time.
                if (pauseStart == DateTime.MinValue)
                {
                    pauseStart = DateTime.Now;
                }
            }
        }

        private void OnUserResumed(object sender, UserInitiatedEventArgs e)
        {
            lock (syncRoot)
            {
                if (pauseStart != DateTime.MinValue)
                {
                    // Example: a pause that lasts 30 s adds 30 s to pausedTotal; a resume with no
                    // pause in progress changes nothing.
                    pausedTotal += DateTime.Now - pauseStart;
                    pauseStart = DateTime.MinValue;
                }
            }
        }

        private void Dispose(bool disposing)
        {
            if (disposing && dataEvents != null)
            {
                dataEvents.UserPaused -= new EventHandler<UserInitiatedEventArgs>(OnUserPaused);
                dataEvents.UserResumed -= new EventHandler<UserInitiatedEventArgs>(OnUserResumed);
            }
        }
    }

    /// <summary>
    /// Reads the self-test results one by one: the first reply also gives how many there are,
    /// each result goes to the sink, and a failed reply fails the whole retrieval.
    /// </summary>
    public sealed partial class ResultRetriever
    {
        public void Start()
        {
            lock (syncRoot)
            {
                state = PRRtState.GetNumAvailableResults;
                retrievedCount = 0;
                availableCount = 0;
                outcome = SoloErrorCode.Success;
            }
            // Block 0 is requested first; its reply gives the result count and is also applied as
            // the first result.
            uploadCommands.UploadBlock(0u, OnResult);
        }

        private void OnResult(MessageBuffer reply)
        {
            uint next;
            lock (syncRoot)
            {
                previousState = state;
                lastErrorCode = reply.ErrorCode;
                // Once cancelled or after any failed reply, the chain stops here with no further
                // request.
                if (cancelRequested || reply.ErrorCode != ErrorCode.eSuccess)
                {
                    outcome = SoloErrorCode.SystemPOSTFailed;
                    state = PRRtState.Failed;
                    return;
                }

                if (state == PRRtState.GetNumAvailableResults)
                {
                    // A requestedCount of 0 means no limit. Example: the reply reports 3 with
                    // requestedCount 0, so 3 results are read; with requestedCount 2 only 2 are.
                    availableCount = Math.Min(reply[LevelIndex.DataStart], requestedCount == 0 ? uint.MaxValue : requestedCount);
                    state = PRRtState.RetrieveResult;
                }

                if (availableCount > 0)
                {
                    configSink.ApplyProfile(reply);
                    retrievedCount++;
                }

                // With a count of 0 nothing is applied and 0 >= 0 completes at once; with a count
                // of 3, blocks 0, 1 and 2 are read and the third reply completes.
                if (retrievedCount >= availableCount)
                {
                    state = PRRtState.Complete;
                    return;
                }
                next = retrievedCount;
            }
            // next equals the number already retrieved, so block indexes run 0, 1, 2 and so on.
            uploadCommands.UploadBlock(next, OnResult);
        }

        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                lock (syncRoot)
                {
                    // Only sets the flag; a request already sent still ends in OnResult, which
                    // then fails the retrieval.
                    cancelRequested = true;
                }
            }
        }
    }

    public sealed partial class ProcessRunner
    {
        private IChannelSettings progress;

        /// <summary>
        /// Runs the tool with its argument file and keeps its exit code as the status.
        /// </summary>
        private void OnDoWork(object sender, DoWorkEventArgs e)
        {
            lock (m_lock)
            {
                m_state = WorkerState.Busy;
                // The argument is quoted so a path with spaces reaches the tool as one argument.
                m_process = Process.Start(new ProcessStartInfo(m_executablePath, "\"" + m_arguments + "\"") { UseShellExecute = false, CreateNoWindow = true });
            }

            // The wait happens outside m_lock, so the lock is not held while the tool runs.
            m_process.WaitForExit();
            lock (m_lock)
            {
                // The exit code is cast to uint, so an exit code of -1 is stored as 4294967295.
                m_status = (uint)m_process.ExitCode;
                m_state = WorkerState.Done;
            }
        }

        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                m_thd.Dispose();
                if (m_process != null)
                {
                    m_process.Dispose();
                }
            }
        }
    }

    /// <summary>
    /// The job the compiler works on: the combined job file it writes.
    /// </summary>
    public sealed class JobController
    {
        public JobController(string combinedJobFilePath)
        {
            CombinedJobFilePath = combinedJobFilePath;
        }

        public string CombinedJobFilePath { get; private set; }
    }

    public sealed partial class SmmcRunner
    {
        private JobController jobController;
        private IChannelSettings channelSettings;

        private void DisposeUnmanagedResources(bool disposing)
        {
            if (disposing && smmcProcess != null)
            {
                smmcProcess.Dispose();
                smmcProcess = null;
            }
        }

        /// <summary>
        /// The control members throw NotSupportedException; the read-only members each return one
        /// property of this class, for example IsReady returns IsProcessFinished.
        /// </summary>
        void IMachineStatus.Start() { throw new NotSupportedException(); }
        void IMachineStatus.Stop() { throw new NotSupportedException(); }
        void IMachineStatus.Reset() { throw new NotSupportedException(); }
        bool IMachineStatus.IsReady { get { return IsProcessFinished; } }
        bool IMachineStatus.IsRunning { get { return IsWorkerIdle; } }
        bool IMachineStatus.IsError { get { return IsRunning2; } }
        bool IMachineStatus.IsPaused { get { return IsCompleted; } }
        int IMachineStatus.ErrorCount { get { return Percent; } }
        string IMachineStatus.StatusText { get { return SourcePath; } }
        bool IMachineStatus.IsConnected { get { return IsReady2; } }
        SoloErrorCode IMachineStatus.LastErrorCode { get { return ErrorCode; } }
    }

    internal sealed partial class MessageBufferStore
    {
        /// <summary>
        /// A token is valid when it is one this store handed out; each is taken once.
        /// </summary>
        public bool Validate(string token)
        {
            lock (syncRoot)
            {
                foreach (System.Collections.Generic.KeyValuePair<int, System.Text.StringBuilder> pair in buffers)
                {
                    // Tokens are compared with each buffer's full text; the matching buffer is
                    // removed, so the same token validates only once.
                    if (pair.Value.ToString() == token)
                    {
                        // The removal during enumeration is followed at once by return, so the
                        // enumeration does not continue.
                        buffers.Remove(pair.Key);
                        return true;
                    }
                }
                return false;
            }
        }
    }

    /// <summary>
    /// One VLCW status code and its text.
    /// </summary>
    public sealed class CollectionItem
    {
        public CollectionItem(uint code, string text)
        {
            Code = code;
            Text = text;
        }

        public uint Code { get; private set; }
        public string Text { get; private set; }
    }

    /// <summary>
    /// Collects the self-test results it is given (ApplyProfile): each is its result code with
    /// the code's VLCW status text.
    /// </summary>
    public sealed partial class ErrorCatalog2
    {
        private readonly System.Collections.Generic.List<CollectionItem> results = new System.Collections.Generic.List<CollectionItem>();

        private static string TextOf(uint code)
        {
            string text;
            // A code with no entry in statusCodes gets its decimal number as text, for example 42
            // gives "42".
            return statusCodes.TryGetValue(code, out text) ? text : code.ToString();
        }

        /// <summary>
        /// Of the IItemCollection and IConfigSink members here, only ClearItems and ApplyProfile do
        /// work; every other one throws NotSupportedException.
        /// </summary>
        int IItemCollection.Count { get { throw new NotSupportedException(); } }
        CollectionItem IItemCollection.GetItem(int index) { throw new NotSupportedException(); }
        string IItemCollection.Title { get { throw new NotSupportedException(); } }
        bool IItemCollection.IsReadOnly { get { throw new NotSupportedException(); } }
        CollectionItem[] IItemCollection.GetAllItems() { throw new NotSupportedException(); }
        CollectionItem[] IItemCollection.GetVisibleItems() { throw new NotSupportedException(); }
        string IItemCollection.GetItemName(int index) { throw new NotSupportedException(); }
        string IItemCollection.GetDescription() { throw new NotSupportedException(); }
        void IItemCollection.RemoveAt(int index) { throw new NotSupportedException(); }
        void IItemCollection.ClearItems() { lock (results) { results.Clear(); } }
        void IConfigSink.SetFilePath(string path) { throw new NotSupportedException(); }
        void IConfigSink.SetTimeout(int timeout) { throw new NotSupportedException(); }

        void IConfigSink.ApplyProfile(MessageBuffer buffer)
        {
            // The result code is the third data word of the reply, two after LevelIndex.DataStart.
            uint code = buffer[(int)LevelIndex.DataStart + 2];
            // results is also the lock for ClearItems, so adding and clearing do not interleave.
            lock (results) { results.Add(new CollectionItem(code, TextOf(code))); }
        }
    }

    public sealed partial class FlashLoader
    {
        private IChannelSettings m_ResourceMgr;
    }
}
