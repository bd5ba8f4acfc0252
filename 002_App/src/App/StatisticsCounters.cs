using System.Threading;

using MojoCommon;
using ShdMem;

namespace App
{
    /// <summary>
    /// Thread-safe statistics counters.
    /// </summary>
    public sealed partial class StatisticsCounters : IVersioned
    {
        //
        // Member variables
        //
        #region Member variables
        private long m_stepCount;

        /// <summary>
        /// Each count is held in a long so that Interlocked can read it atomically; it is exposed
        /// as uint.
        /// </summary>
        private long m_errorCount;

        private long m_retryCount;

        private long m_abortCount;

        #endregion Member variables

        /// <summary>
        /// Initializes a new instance of the <see cref="StatisticsCounters"/> class.
        /// </summary>
        public StatisticsCounters()
            : base()
        {
        }

        #region Accessors
        /// <summary>
        /// Gets or sets the step count.
        /// </summary>
        public uint StepCount { get { return (uint)Interlocked.Read(ref m_stepCount); } set { Interlocked.Exchange(ref m_stepCount, (long)value); } }

        /// <summary>
        /// Gets or sets the error count.
        /// </summary>
        public uint ErrorCount { get { return (uint)Interlocked.Read(ref m_errorCount); } set { Interlocked.Exchange(ref m_errorCount, (long)value); } }

        /// <summary>
        /// Gets or sets the retry count.
        /// </summary>
        public uint RetryCount { get { return (uint)Interlocked.Read(ref m_retryCount); } set { Interlocked.Exchange(ref m_retryCount, (long)value); } }

        /// <summary>
        /// Gets or sets the abort count.
        /// </summary>
        public uint AbortCount { get { return (uint)Interlocked.Read(ref m_abortCount); } set { Interlocked.Exchange(ref m_abortCount, (long)value); } }
        #endregion Accessors
    }
}
