namespace App
{
    using System.Collections.Generic;
    using System.Threading;

    /// <summary>
    /// Provides a description of a queue packet interface
    /// </summary>
    public abstract partial class CommandBase
    {
        /// <summary>
        /// Holds the number of ACK notifications required for this packet
        /// </summary>
        protected readonly int RequiredCount;

        /// <summary>
        /// Holds the timeout of this packet in milliseconds
        /// </summary>
        protected readonly double TimeoutMs;

        /// <summary>
        /// Contains the payload data to send to the controller
        /// </summary>
        protected readonly ControlBlock Device;

        /// <summary>
        /// Holds the command channel this queue packet is allocated from
        /// </summary>
        protected readonly IControlChannel Channel;

        /// <summary>
        /// Holds the time that this packet was created, then the time it was sent
        /// </summary>
        protected System.DateTime startTime = ValueHolder132.cjx();

        /// <summary>
        /// Holds the sync object for ack count and completed flag
        /// </summary>
        protected object syncLock = new object();

        /// <summary>
        /// Holds the number of ACK notifications received for this packet
        /// </summary>
        protected int count;

        /// <summary>
        /// Holds the completed flag for this packet
        /// </summary>
        protected bool completed;

        /// <summary>
        /// Executes the packet
        /// </summary>
        public abstract void Execute();

        /// <summary>
        /// Processes a message for this packet
        /// </summary>
        /// <param name="buffer">Message received from the device</param>
        /// <param name="workItems">Queue of work items to fill</param>
        /// <returns>True if the message was processed</returns>
        public abstract bool TryProcess(MessageBuffer buffer, Queue<WorkItem> workItems);

        /// <summary>
        /// Initializes the queue packet properties
        /// </summary>
        /// <param name="channel">Command channel to associate this packet with</param>
        /// <param name="block">Packet to queue</param>
        protected CommandBase(IControlChannel channel, ControlBlock block)
        {
            // With this constructor a packet counts as ready after a single acknowledgement and
            // times out after 3000 ms.
            RequiredCount = 1;
            TimeoutMs = 3000d;
            // The block passes through SingletonHolder051.diz before it is stored, so Device holds
            // whatever that call returns, cast back to ControlBlock.
            this.Device = (ControlBlock)SingletonHolder051.diz(block);
            this.Channel = channel;
        }

        /// <summary>
        /// Initializes the queue packet properties
        /// </summary>
        /// <param name="channel">Command channel to associate this packet with</param>
        /// <param name="block">Packet to queue</param>
        /// <param name="requiredCount">Number of acknowledgements required for this packet</param>
        protected CommandBase(IControlChannel channel, ControlBlock block, int requiredCount)
        {
            // No range check is made here; a required count of zero or less makes
            // ReachedRequiredCount true even before any acknowledgement arrives.
            this.RequiredCount = requiredCount;
            TimeoutMs = 3000d;
            this.Device = (ControlBlock)SingletonHolder051.diz(block);
            this.Channel = channel;
        }

        /// <summary>
        /// Initializes the queue packet properties
        /// </summary>
        /// <param name="channel">Command channel to associate this packet with</param>
        /// <param name="block">Packet to queue</param>
        /// <param name="requiredCount">Number of acknowledgements required for this packet</param>
        /// <param name="timeoutMs">Timeout in milliseconds</param>
        protected CommandBase(IControlChannel channel, ControlBlock block, int requiredCount, double timeoutMs)
        {
            this.RequiredCount = requiredCount;
            TimeoutMs = timeoutMs;
            this.Device = (ControlBlock)SingletonHolder051.diz(block);
            this.Channel = channel;
        }

        /// <summary>
        /// Initializes the queue packet properties that will be filled in an extension class
        /// </summary>
        /// <param name="timeoutMs">Timeout in milliseconds</param>
        protected CommandBase(double timeoutMs)
        {
            // Device and Channel stay null with this constructor, so DeviceId throws on first use
            // unless a subclass sets them; Opcode handles a null Device and returns zero.
            RequiredCount = 1;
            TimeoutMs = timeoutMs;
            Device = null;
            Channel = null;
        }

        /// <summary>
        /// Used to initialize properties that will be filled in while the packet is queued
        /// </summary>
        protected CommandBase()
        {
        }

        /// <summary>
        /// Property allows only read access to the packet
        /// </summary>
        /// <remarks>
        /// Threadsafe because packet is set as constant in constructor.
        /// </remarks>
        protected ControlBlock Device2
        {
            // The field is readonly, so the reference never changes after construction and reading
            // it needs no lock.
            get { return Device; }
        }

        /// <summary>
        /// Property allows only read access to the parent command channel
        /// </summary>
        /// <remarks>
        /// Threadsafe because command channel is set as constant in constructor.
        /// </remarks>
        protected IControlChannel Channel2
        {
            get { return Channel; }
        }

        /// <summary>
        /// Gets or sets the number of acknowledgement messages given for this packet
        /// </summary>
        public int Count
        {
            get { return count; }
            // The setter takes no lock, so callers that change the count must hold syncLock
            // themselves if readers are to see a consistent value.
            protected set { count = value; }
        }

        /// <summary>
        /// Gets the time elapsed since construction
        /// </summary>
        public double ElapsedSeconds
        {
            get
            {
                System.DateTime now = ValueHolder132.cjx();
                System.TimeSpan elapsed = now.Subtract(startTime);
                // The elapsed time is converted by SingletonHolder052.djb, and TimedOut compares
                // the result with TimeoutMs, so both must be in the same unit.
                return SingletonHolder052.djb(ref elapsed);
            }
        }

        /// <summary>
        /// Gets a flag indicating whether an acknowledgement was given for this packet.
        /// </summary>
        public bool HasItems
        {
            get
            {
                bool lockTaken = false;
                bool result;
                object sync = syncLock;
                try
                {
                    // Monitor is reentrant, which lets TimedOut call this property while it
                    // already holds the same lock.
                    Monitor.Enter(sync, ref lockTaken);
                    result = this.Count > 0;
                }
                finally { if (lockTaken) Monitor.Exit(sync); }
                return result;
            }
        }

        /// <summary>
        /// Gets a flag indicating whether the required number of acknowledgements was given for this packet
        /// </summary>
        public bool ReachedRequiredCount
        {
            get
            {
                bool lockTaken = false;
                bool result;
                object sync = syncLock;
                try
                {
                    Monitor.Enter(sync, ref lockTaken);
                    // With the default RequiredCount of 1, the first acknowledgement makes this
                    // true, while a CallbackCommand made with its default needs three.
                    result = this.Count >= RequiredCount;
                }
                finally { if (lockTaken) Monitor.Exit(sync); }
                return result;
            }
        }

        /// <summary>
        /// Gets a flag indicating whether the packet has timed out
        /// </summary>
        public bool TimedOut
        {
            get
            {
                bool lockTaken = false;
                bool result;
                object sync = syncLock;
                try
                {
                    Monitor.Enter(sync, ref lockTaken);
                    // A packet that has had no acknowledgement times out as well.
                    result = ElapsedSeconds > TimeoutMs;
                }
                finally { if (lockTaken) Monitor.Exit(sync); }
                return result;
            }
        }

        /// <summary>
        /// Gets or sets a flag indicating whether the packet is completed
        /// </summary>
        public bool IsCompleted
        {
            get
            {
                bool lockTaken = false;
                bool result;
                object sync = syncLock;
                try
                {
                    Monitor.Enter(sync, ref lockTaken);
                    result = completed;
                }
                finally { if (lockTaken) Monitor.Exit(sync); }
                return result;
            }

            // The setter takes no lock, unlike the getter, so writers must hold syncLock for the
            // flag to change together with count.
            protected set { completed = value; }
        }

        /// <summary>
        /// Gets the identifier from the packet
        /// </summary>
        public int DeviceId
        {
            get
            {
                bool lockTaken = false;
                int result;
                object sync = syncLock;
                try
                {
                    Monitor.Enter(sync, ref lockTaken);
                    // This reads through Device without a null check, unlike Opcode, and so throws
                    // on a packet built with the timeout-only constructor.
                    result = Device.Setting0;
                }
                finally { if (lockTaken) Monitor.Exit(sync); }
                return result;
            }
        }

        /// <summary>
        /// Gets the operation code from the packet
        /// </summary>
        public SoloController.OpCode Opcode
        {
            get
            {
                bool lockTaken = false;
                SoloController.OpCode result;
                object sync = syncLock;
                try
                {
                    Monitor.Enter(sync, ref lockTaken);
                    // A null Device gives opcode zero here rather than an exception.
                    result = (SoloController.OpCode)(Device == null ? 0 : (int)Device.Command);
                }
                finally { if (lockTaken) Monitor.Exit(sync); }
                return result;
            }
        }
    }
}
