namespace App
{
    using System;
    using System.Threading;

    /// <summary>
    /// Provides a un-typed interface for a setting of type T
    /// </summary>
    /// <typeparam name="T0">Implementation type on value type and structures</typeparam>
    public abstract class ObservedValue<T0> : IDisposable, IValueHolder<T0> where T0 : struct
    {
        /// <summary>
        /// Holds the real value of the setting
        /// </summary>
        protected T0 currentValue;

        /// <summary>
        /// Holds the current state of the setting
        /// Either: 0 = idle, 1 = dirty, 2 = disposed
        /// </summary>
        protected LightState State;

        /// <summary>
        /// Holds a delegate for setting notification change(s)
        /// </summary>
        protected System.Action Changed;

        /// <summary>
        /// Holds the current phase of the setting's processing
        /// Either: 0 = DirtyPushedNotification, 1 = DirtyPendingTelemetry or 2 = DirtyPushedTelemetry
        /// </summary>
        protected SensorState Phase;

        /// <summary>
        /// Holds a constant reference to the parent device session
        /// </summary>
        protected IMachineState Machine;

        /// <summary>
        /// Holds a constant reference to the command buffer to push to the device
        /// </summary>
        protected IPrintSettings Link;

        /// <summary>
        /// Constant holds a reference to the telemetry buffer that the setting will use to pop values from the device
        /// </summary>
        protected IMachineSettings Options;

        /// <summary>
        /// Holds the sync object for setter/getter
        /// </summary>
        protected object SyncLock = new object();

        /// <summary>
        /// Constructs a setting of T0 to device control and message handler objects
        /// </summary>
        /// <param name="machine">Constant reference to the parent device session</param>
        /// <param name="link">Reference to this device's command message buffer</param>
        /// <param name="options">Reference to this device's parsed telemetry buffer</param>
        protected ObservedValue(IMachineState machine, IPrintSettings link, IMachineSettings options)
        {
            Machine = machine;
            Link = link;
            Options = options;
        }

        private ObservedValue() { }

        /// <summary>
        /// Query access to real value
        /// </summary>
        public T0 Value2
        {
            get
            {
                bool lockTaken = false;
                T0 result;
                object sync = SyncLock;
                try
                {
                    Monitor.Enter(sync, ref lockTaken);
                    result = currentValue;
                }
                finally { if (lockTaken) Monitor.Exit(sync); }
                return result;
            }

            set
            {
                bool lockTaken = false;
                object sync = SyncLock;
                try
                {
                    Monitor.Enter(sync, ref lockTaken);

                    // Cache value for commit to device later
                    currentValue = value; State = LightState.eDirty;
                }
                finally { if (lockTaken) Monitor.Exit(sync); }
            }
        }

        /// <summary>
        /// Inject notification for setting changed
        /// </summary>
        /// <param name="handler">Delegate to notify changed to</param>
        public void Subscribe(System.Action handler)
        {
            bool lockTaken = false;
            object sync = SyncLock;
            try
            {
                Monitor.Enter(sync, ref lockTaken);
                // Handlers are combined, not replaced, so subscribing the same handler twice makes
                // it run twice.
                Changed = (System.Action)System.Delegate.Combine(Changed, handler);
            }
            finally { if (lockTaken) Monitor.Exit(sync); }
        }

        /// <summary>
        /// Signal that the command buffer should not interact with this setting
        /// </summary>
        public void Reset()
        {
            bool lockTaken = false;
            object sync = SyncLock;
            try
            {
                Monitor.Enter(sync, ref lockTaken);
                // Reset drops every subscriber, but the next Refresh still runs Start once and
                // moves the phase back to eDirtyPushedNotification.
                State = LightState.eDisposed;
                Changed = null;
            }
            finally { if (lockTaken) Monitor.Exit(sync); }
        }

        /// <summary>
        /// Signal from parent command queue to process the setting
        /// </summary>
        public virtual void Refresh()
        {
            System.Action pending = null;
            bool lockTaken = false;
            object sync = SyncLock;
            try
            {
                Monitor.Enter(sync, ref lockTaken);

                // Each Refresh moves the phase at most one step, going through
                // eDirtyPendingTelemetry before eDirtyPushedTelemetry.
                switch (Phase)
                {
                    case SensorState.eDirtyPushedNotification:
                        // A reset setting is pushed again here but stays in this phase.
                        if (State == LightState.eDisposed) Start();
                        else if (State == LightState.eDirty)
                        {
                            // Service the request, 
                            // Transition to the wait state
                            Start();
                            Phase = SensorState.eDirtyPendingTelemetry;
                        }
                        break;

                    case SensorState.eDirtyPendingTelemetry:
                        if (State == LightState.eDisposed)
                        {
                            // Service the request, transition to the sent state
                            Start();
                            Phase = SensorState.eDirtyPushedNotification;
                        }
                        else if (State == LightState.eDirty) { Start(); }
                        else if (CanAdvance()) { Phase = SensorState.eDirtyPushedTelemetry; }
                        break;

                    case SensorState.eDirtyPushedTelemetry:
                        if (State == LightState.eDisposed)
                        {
                            // Service the request, transition to the sent state
                            Start();
                            Phase = SensorState.eDirtyPushedNotification;
                        }
                        else if (State == LightState.eDirty)
                        {
                            // Service the request, transition to the wait state
                            Start();
                            Phase = SensorState.eDirtyPendingTelemetry;
                        }
                        else { if (Changed != null) { pending = Changed; Changed = null; } }
                        break;

                    // An unknown phase is reset to the first phase without calling Start.
                    default: Phase = SensorState.eDirtyPushedNotification; break;
                }

                // Alter the dirty state after dispatch has finished
                State = LightState.eIdle;
            }
            finally { if (lockTaken) Monitor.Exit(sync); }

            // Notify subscribers outside the lock
            if (pending != null)
            {
                // Each handler runs separately, so one that throws is logged and the rest still
                // run.
                System.Delegate[] handlers = pending.GetInvocationList();
                foreach (System.Delegate handler in handlers)
                {
                    System.Action callback = (System.Action)handler;
                    try { callback(); }
                    catch (System.Exception ex) { Log.Write(Log.Category.eWarning, ValueHolder220.cqr(MessageKeys.afm(4197), ValueHolder236.crx(ex))); }
                }

                pending = null;
            }
        }

        /// <summary>
        /// Push a setting message to the device
        /// </summary>
        public abstract void Start();

        /// <summary>
        /// Poll a setting state that's been pushed to/popped from the device
        /// </summary>
        /// <returns>True if transmitted and telemetry has been recieved</returns>
        public abstract bool CanAdvance();

        public void Dispose()
        { DisposeCore(true); System.GC.SuppressFinalize(this); }

        /// <remarks>
        /// See <see cref="IDisposable" /> for information about <see cref="Dispose" />
        /// </remarks>
        protected virtual void DisposeCore(bool disposing)
        { if (disposing) { Changed = null; } }
    }
}
