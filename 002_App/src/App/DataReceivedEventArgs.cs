/*
 * Event arguments holding a private copy of received bytes and the local time at which they
 * arrived.
 */
using System;

namespace App
{
    public sealed class DataReceivedEventArgs : EventArgs
    {
        private readonly byte[] data;
        private readonly DateTime receivedAt;

        public DataReceivedEventArgs( byte[] data )
        {
            // Cloning keeps later changes to the caller's array out of the stored copy; a null
            // array throws here.
            this.data = (byte[])data.Clone();
            receivedAt = DateTime.Now;
        }

        private DataReceivedEventArgs()
        {
        }

        public byte[] Data
        {
            get
            {
                // Hands out the stored array itself, not a copy.
                return data;
            }
        }

        public DateTime ReceivedAt
        {
            get
            {
                return receivedAt;
            }
        }
    }
}
