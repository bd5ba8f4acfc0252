using System;
using System.IO.Ports;

using MojoCommon;
using ShdMem;

namespace App
{
    /// <summary>
    /// A work item that calls a delegate with a message buffer.
    /// </summary>
    public sealed partial class ParameterizedWorkItem : WorkItem
    {
        #region Member variables
        // the call back delegate with MessageBuffer
        private readonly Action<MessageBuffer> m_delegate;

        // the call back delegate parameter
        private readonly MessageBuffer m_param;
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="ParameterizedWorkItem"/> class.
        /// </summary>
        /// <param name="callback">the delegate to be called</param>
        /// <param name="param">the parameter for the delegate</param>
        public ParameterizedWorkItem(Action<MessageBuffer> callback, MessageBuffer param)
            : base()
        {
            // Callback and buffer are stored as given; a null is not checked here.
            m_delegate = callback;
            m_param = param;
        }

        // prevent default construction
        private ParameterizedWorkItem()
            : base()
        {
        }

        #region Properties
        /// <summary>
        /// the delegate parameter
        /// </summary>
        public MessageBuffer Argument
        {
            // The same buffer reference that was passed to the constructor.
            get { return m_param; }
        }
        #endregion
    }
}
