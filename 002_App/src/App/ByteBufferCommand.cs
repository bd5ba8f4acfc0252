namespace App
{
    /// <summary>
    /// Provides a queue packet for transmitting and receiving byte buffers from the device
    /// </summary>
    public sealed partial class ByteBufferCommand : CommandBase
    {
        /// <summary>
        /// Byte buffer packets are ready after one acknowledgement, and every constructor here uses
        /// the base 3000 ms timeout.
        /// </summary>
        private const int DefaultRequiredCount = 1;
        private readonly byte[] buffer;
        private readonly int offset;
        private readonly int length;
        private readonly System.Action<byte[]> callback;
        private int bytesRead;

        /// <summary>
        /// Constructs this packet by chaining up
        /// </summary>
        /// <param name="channel">Command channel to associate this packet with</param>
        /// <param name="block">Packet to associate with this queue packet</param>
        /// <param name="size">Size of the read buffer to become associated with this packet</param>
        /// <remarks>
        /// Uses default timeout
        /// </remarks>
        public ByteBufferCommand(IControlChannel channel, ControlBlock block, int size) : base(channel, block, DefaultRequiredCount)
        {
            // A fresh buffer of the requested size is allocated, so the payload always starts at
            // offset 0 and fills the whole array.
            buffer = new byte[size];
            offset = 0;
            length = size;
            callback = null;
        }

        /// <summary>
        /// Constructs this packet by chaining up
        /// </summary>
        /// <param name="channel">Command channel to associate this packet with</param>
        /// <param name="block">Packet to associate with this queue packet</param>
        /// <param name="size">Size of the read buffer to become associated with this packet</param>
        /// <param name="callback">Delegate to receive relevent data when complete for this packet</param>
        /// <remarks>
        /// Uses default timeout
        /// </remarks>
        public ByteBufferCommand(IControlChannel channel, ControlBlock block, int size, System.Action<byte[]> callback) : base(channel, block, DefaultRequiredCount)
        {
            buffer = new byte[size];
            offset = 0;
            length = size;
            this.callback = callback;
        }

        /// <summary>
        /// Constructs this packet by chaining up
        /// </summary>
        /// <param name="channel">Command channel to associate this packet with</param>
        /// <param name="block">Packet to associate with this queue packet</param>
        /// <param name="buffer">Buffer to become associated with this packet</param>
        /// <param name="offset">Offset of the payload in the buffer</param>
        /// <param name="length">Number of payload bytes</param>
        /// <remarks>
        /// Uses default timeout
        /// </remarks>
        public ByteBufferCommand(IControlChannel channel, ControlBlock block, byte[] buffer, int offset, int length) : base(channel, block, DefaultRequiredCount)
        {
            // The caller's array is stored by reference, not copied, so changing it after queuing
            // changes what this packet holds.
            this.buffer = buffer;
            this.offset = offset;
            this.length = length;
            callback = null;
        }

        /// <summary>
        /// Constructs this packet by chaining up
        /// </summary>
        /// <param name="channel">Command channel to associate this packet with</param>
        /// <param name="block">Packet to associate with this queue packet</param>
        /// <param name="buffer">Buffer to become associated with this packet</param>
        /// <param name="offset">Offset of the payload in the buffer</param>
        /// <param name="length">Number of payload bytes</param>
        /// <param name="callback">Delegate to receive relevent data when complete for this packet</param>
        /// <remarks>
        /// Uses default timeout
        /// </remarks>
        public ByteBufferCommand(IControlChannel channel, ControlBlock block, byte[] buffer, int offset, int length, System.Action<byte[]> callback) : base(channel, block, DefaultRequiredCount)
        {
            this.buffer = buffer;
            this.offset = offset;
            this.length = length;
            this.callback = callback;
        }

        /// <summary>
        /// Used to construct this packet while extension class fills in requirements
        /// </summary>
        private ByteBufferCommand() { }
    }
}
