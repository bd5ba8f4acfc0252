namespace App
{
    /// <summary>
    /// Provides a queue packet for transmitting and receiving managed messages to and from the device
    /// </summary>
    public sealed partial class BufferedReadCommand : CommandBase
    {
        /// <summary>
        /// Managed-message packets need four acknowledgements unless the caller passes its own
        /// count.
        /// </summary>
        private const int DefaultRequiredCount = 4;
        private readonly byte[] buffer;
        private readonly int offset;
        private readonly int length;
        private readonly System.Action<MessageBuffer> callback;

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
        public BufferedReadCommand(IControlChannel channel, ControlBlock block, byte[] buffer, int offset, int length) : base(channel, block, DefaultRequiredCount)
        {
            // The array is held by reference; offset and length are stored as given and are not
            // checked against the array's length.
            this.buffer = buffer;
            this.offset = offset;
            this.length = length;
            this.callback = null;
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
        public BufferedReadCommand(IControlChannel channel, ControlBlock block, byte[] buffer, int offset, int length, System.Action<MessageBuffer> callback) : base(channel, block, DefaultRequiredCount)
        {
            this.buffer = buffer;
            this.offset = offset;
            this.length = length;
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
        /// <param name="requiredCount">Number of acknowledgements required for this packet</param>
        /// <param name="timeoutMs">Timeout in milliseconds</param>
        /// <param name="callback">Delegate to receive relevent data when complete for this packet</param>
        public BufferedReadCommand(IControlChannel channel, ControlBlock block, byte[] buffer, int offset, int length, int requiredCount, double timeoutMs,
            System.Action<MessageBuffer> callback) : base(channel, block, requiredCount, timeoutMs)
        {
            // Only this constructor lets the caller set both the acknowledgement count and the
            // timeout.
            this.buffer = buffer;
            this.offset = offset;
            this.length = length;
            this.callback = callback;
        }

        /// <summary>
        /// Used to construct this packet while extension class fills in requirements
        /// </summary>
        private BufferedReadCommand() { }
    }
}
