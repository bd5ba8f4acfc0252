using System;

using MojoCommon;

namespace App
{
    /// <summary>
    /// A work item that calls a delegate with a byte array.
    /// </summary>
    public sealed partial class BytesWorkItem : WorkItem
    {
        #region Member variables
        // the call back delegate
        private readonly Action<byte[]> m_delegate;

        // the call back delegate parameter
        private readonly byte[] m_param;
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="BytesWorkItem"/> class.
        /// </summary>
        /// <param name="callback">the delegate to be called</param>
        /// <param name="param">the parameter for the delegate</param>
        public BytesWorkItem(Action<byte[]> callback, byte[] param)
            : base()
        {
            // The array is kept by reference, so changes made by the caller later are seen when
            // the work runs.
            m_delegate = callback;
            m_param = param;
        }

        // prevent default construction
        private BytesWorkItem()
            : base()
        {
        }

        #region Properties
        /// <summary>
        /// the delegate parameter
        /// </summary>
        public byte[] Payload
        {
            // Returns the stored array itself, not a copy.
            get { return m_param; }
        }
        #endregion
    }
}
