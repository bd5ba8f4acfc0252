namespace App
{
    /// <summary>
    /// Provides a lightweight queue packet that executes an action when ready
    /// </summary>
    public sealed partial class CallbackCommand : CommandBase
    {
        /// <summary>
        /// Packets built with the shorter constructors need three acknowledgements before they
        /// count as ready.
        /// </summary>
        private const int DefaultRequiredCount = 3;

        /// <summary>
        /// Holds a lightweight delegate for executing when the packet is ready
        /// </summary>
        private readonly System.Action<MessageBuffer> callback;

        /// <summary>
        /// Constructs this packet by chaining up
        /// </summary>
        /// <param name="channel">Command channel to associate this packet with</param>
        /// <param name="block">Packet to associate with this queue packet</param>
        /// <remarks>
        /// Uses default timeout
        /// </remarks>
        public CallbackCommand(IControlChannel channel, ControlBlock block) : base(channel, block, DefaultRequiredCount) { this.callback = null; }

        /// <summary>
        /// Constructs this packet by chaining up
        /// </summary>
        /// <param name="channel">Command channel to associate this packet with</param>
        /// <param name="block">Packet to associate with this queue packet</param>
        /// <param name="callback">Delegate to execute when the packet is ready</param>
        /// <remarks>
        /// Uses default timeout
        /// </remarks>
        public CallbackCommand(IControlChannel channel, ControlBlock block, System.Action<MessageBuffer> callback) : base(channel, block, DefaultRequiredCount)
        { this.callback = callback; }

        /// <summary>
        /// Constructs this packet by chaining up
        /// </summary>
        /// <param name="channel">Command channel to associate this packet with</param>
        /// <param name="block">Packet to associate with this queue packet</param>
        /// <param name="timeoutMs">Timeout in milliseconds</param>
        /// <param name="callback">Delegate to execute when the packet is ready</param>
        public CallbackCommand(IControlChannel channel, ControlBlock block, double timeoutMs, System.Action<MessageBuffer> callback) : base(channel, block, DefaultRequiredCount, timeoutMs)
        { this.callback = callback; }

        /// <summary>
        /// Constructs this packet by chaining up
        /// </summary>
        /// <param name="channel">Command channel to associate this packet with</param>
        /// <param name="block">Packet to associate with this queue packet</param>
        /// <param name="requiredCount">Number of acknowledgements required for this packet</param>
        /// <param name="timeoutMs">Timeout in milliseconds</param>
        /// <param name="callback">Delegate to execute when the packet is ready</param>
        public CallbackCommand(IControlChannel channel, ControlBlock block, int requiredCount, double timeoutMs, System.Action<MessageBuffer> callback) : base(channel, block, requiredCount, timeoutMs)
        { this.callback = callback; }

        /// <summary>
        /// Used to construct this packet while extension class fills in requirements
        /// </summary>
        private CallbackCommand() { }
    }
}
