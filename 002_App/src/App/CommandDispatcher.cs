namespace App
{
    using System.Diagnostics;
    using System.Collections.Generic;

    /// <summary>
    /// Allocates a set buffer size for a device.
    /// </summary>
    public sealed partial class CommandDispatcher : IFirmwareCommands, IStatusNotifier, System.IDisposable
    {
        /// <summary>
        /// Constant reference to the status notifier
        /// </summary>
        private readonly IStatusNotifier2 statusNotifier;

        /// <summary>
        /// Constant reference to the control channel
        /// </summary>
        private readonly IControlChannel controlChannel;

        /// <summary>
        /// Constant size in bytes for the command buffer
        /// </summary>
        private readonly int bufferSize;

        /// <summary>
        /// Buffer of bytes sent as the command
        /// </summary>
        private byte[] buffer;

        /// <summary>
        /// Double-ended command queue sent to the device
        /// </summary>
        private SoloController.deque<CommandBase> commandQueue;

        /// <summary>
        /// Local queue storage for pending commands
        /// </summary>
        private Queue<CommandBase> pendingCommands;

        /// <summary>
        /// Queue of received messages
        /// </summary>
        private Queue<DataReceivedEventArgs> pendingMessages;

        /// <summary>
        /// Message pump thread
        /// </summary>
        private System.Threading.Thread pumpThread;

        /// <summary>
        /// Signal to tell message pump to exit its thread
        /// </summary>
        private System.Threading.AutoResetEvent exitSignal;

        /// <summary>
        /// Used when message pump is exiting
        /// </summary>
        private bool exiting;

        /// <summary>
        /// Event that pushes received messages to subscribers
        /// </summary>
        private System.EventHandler<DataReceivedEventArgs> messageReceived;

        /// <summary>
        /// Sync object for message dispatch
        /// </summary>
        private object dispatchLock = new object();

        /// <summary>
        /// Constructs a command buffer for a device
        /// </summary>
        /// <param name="statusNotifier">The status notifier for device messaging</param>
        /// <param name="controlChannel">The control channel for pushed or popped messages to the device</param>
        /// <param name="bufferSize">The buffer size to initialize this object to</param>
        public CommandDispatcher(IStatusNotifier2 statusNotifier, IControlChannel controlChannel, int bufferSize)
        {
            this.statusNotifier = statusNotifier;
            this.controlChannel = controlChannel;
            this.bufferSize = bufferSize;
            // The command buffer is allocated once at the given size, and bufferSize is kept as
            // the fixed capacity.
            buffer = new byte[this.bufferSize];
            commandQueue = new SoloController.deque<CommandBase>();
            pendingCommands = new Queue<CommandBase>();
            pendingMessages = new Queue<DataReceivedEventArgs>();
            exitSignal = new System.Threading.AutoResetEvent(false);

            if (this.statusNotifier != null)
            {
                // Progress notifications and control channel parameters share one handler, so
                // OnDataReceived receives both kinds.
                this.statusNotifier.ProgressChanged += OnDataReceived;
                this.statusNotifier.StatusChanged += OnStatusChanged;
            }

            if (this.controlChannel != null) this.controlChannel.ParamsReceived += OnDataReceived;
            // A null notifier or channel is accepted and only logged as a warning, so the
            // dispatcher still builds without those events.
            if (this.statusNotifier == null) Log.Write(Log.Category.eWarning, MessageKeys.afm(3989));
            if (this.controlChannel == null) Log.Write(Log.Category.eWarning, MessageKeys.afm(4102));
        }


        /// <summary>
        /// Used to construct this object while extension class fills in class requirements
        /// </summary>
        private CommandDispatcher() { }

        public void Dispose()
        { DisposeCore(true); System.GC.SuppressFinalize(this); }

        /// <summary>
        /// Represents a method to handle messages from the device
        /// </summary>
        private event System.EventHandler<DataReceivedEventArgs> MessageReceived
        {
            add
            {
                // Subscribers are added without a lock; the loop retries with
                // Interlocked.CompareExchange until no other thread has changed the delegate in
                // between.
                System.EventHandler<DataReceivedEventArgs> current = messageReceived;
                System.EventHandler<DataReceivedEventArgs> original;
                do
                {
                    original = current;
                    System.EventHandler<DataReceivedEventArgs> combined = (System.EventHandler<DataReceivedEventArgs>)System.Delegate.Combine(original, value);
                    current = System.Threading.Interlocked.CompareExchange<System.EventHandler<DataReceivedEventArgs>>(ref messageReceived, combined, original);
                }
                while ((object)current != (object)original);
            }
            remove
            {
                System.EventHandler<DataReceivedEventArgs> current = messageReceived;
                System.EventHandler<DataReceivedEventArgs> original;
                do
                {
                    original = current;
                    // Delegate.Remove takes out the last matching entry, and removing a handler
                    // that was never added leaves the list unchanged.
                    System.EventHandler<DataReceivedEventArgs> reduced = (System.EventHandler<DataReceivedEventArgs>)System.Delegate.Remove(original, value);
                    current = System.Threading.Interlocked.CompareExchange<System.EventHandler<DataReceivedEventArgs>>(ref messageReceived, reduced, original);
                }
                while ((object)current != (object)original);
            }
        }

        #region Interface IStatusNotifier
        /// <summary>
        /// Subscribers to the interface's StatusChanged are added to the private MessageReceived
        /// list instead of to the notifier's own event.
        /// </summary>
        event System.EventHandler<DataReceivedEventArgs> IStatusNotifier.StatusChanged
        { add { MessageReceived += value; } remove { MessageReceived -= value; } }
        #endregion Interface IStatusNotifier
    }
}
