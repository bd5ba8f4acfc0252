using System;
using System.Diagnostics;

using MojoCommon;
using ShdMem;

namespace App
{
    /// <summary>
    /// A work item that calls an event handler with its event data.
    /// </summary>
    public sealed partial class EventWorkItem : WorkItem
    {
        #region Member variables
        // the call back delegate with DataReceivedEventArgs
        private readonly EventHandler<DataReceivedEventArgs> m_delegate;

        // the call back delegate parameter
        private readonly DataReceivedEventArgs m_param;

        // the job
        private readonly object m_job;
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="EventWorkItem"/> class.
        /// </summary>
        /// <param name="callback">the delegate to be called</param>
        /// <param name="param">the parameter for the delegate</param>
        /// <param name="job">the job</param>
        public EventWorkItem(EventHandler<DataReceivedEventArgs> callback, DataReceivedEventArgs param, Object job)
            : base()
        {
            // The job is stored as a plain object; no type is checked here.
            m_delegate = callback;
            m_param = param;
            m_job = job;
        }

        // prevent default construction
        private EventWorkItem()
            : base()
        {
        }

        #region Properties
        /// <summary>
        /// the delegate parameter
        /// </summary>
        public DataReceivedEventArgs EventData
        {
            // The event data captured when the item was created.
            get { return m_param; }
        }
        #endregion
    }
}
