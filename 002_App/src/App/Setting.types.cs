namespace App
{
    public sealed partial class ObjectValueWatcher : ObservedValue<ToolState>
    {
        /// <summary>
        /// Constructs a setting bound to it's control device
        /// </summary>
        /// <param name="machine">Reference to the device session</param>
        /// <param name="link">Reference to the command buffer interface</param>
        /// <param name="options">Reference to the telemetry parsing buffer</param>
        public ObjectValueWatcher(IMachineState machine, IPrintSettings link, IMachineSettings options) : base(machine, link, options) { }
    }

    public sealed partial class StatusValueWatcher : ObservedValue<FanState>
    {
        /// <summary>
        /// Constructs a setting bound to it's control device
        /// </summary>
        /// <param name="machine">Reference to the device session</param>
        /// <param name="link">Reference to the command buffer interface</param>
        /// <param name="options">Reference to the telemetry parsing buffer</param>
        public StatusValueWatcher(IMachineState machine, IPrintSettings link, IMachineSettings options) : base(machine, link, options) { }
    }

    public sealed partial class ModeValueWatcher : ObservedValue<FanState>
    {
        /// <summary>
        /// Constructs a setting bound to it's control device
        /// </summary>
        /// <param name="machine">Reference to the device session</param>
        /// <param name="link">Reference to the command buffer interface</param>
        /// <param name="options">Reference to the telemetry parsing buffer</param>
        public ModeValueWatcher(IMachineState machine, IPrintSettings link, IMachineSettings options) : base(machine, link, options) { }
    }

    public sealed partial class PositionValueWatcher : ObservedValue<FanState>
    {
        /// <summary>
        /// Constructs a setting bound to it's control device
        /// </summary>
        /// <param name="machine">Reference to the device session</param>
        /// <param name="link">Reference to the command buffer interface</param>
        /// <param name="options">Reference to the telemetry parsing buffer</param>
        public PositionValueWatcher(IMachineState machine, IPrintSettings link, IMachineSettings options) : base(machine, link, options) { }
    }

    public sealed partial class CountValueWatcher : ObservedValue<FanState>
    {
        /// <summary>
        /// Constructs a setting bound to it's control device
        /// </summary>
        /// <param name="machine">Reference to the device session</param>
        /// <param name="link">Reference to the command buffer interface</param>
        /// <param name="options">Reference to the telemetry parsing buffer</param>
        public CountValueWatcher(IMachineState machine, IPrintSettings link, IMachineSettings options) : base(machine, link, options) { }
    }

    public sealed partial class FloatValueWatcher : ObservedValue<float>
    {
        /// <summary>
        /// Constructs a setting bound to it's control device
        /// </summary>
        /// <param name="machine">Reference to the device session</param>
        /// <param name="link">Reference to the command buffer interface</param>
        /// <param name="options">Reference to the telemetry parsing buffer</param>
        public FloatValueWatcher(IMachineState machine, IPrintSettings link, IMachineSettings options) : base(machine, link, options) { }
    }

    public sealed partial class SpeedValueWatcher : ObservedValue<float>
    {
        /// <summary>
        /// Constructs a setting bound to it's control device
        /// </summary>
        /// <param name="machine">Reference to the device session</param>
        /// <param name="link">Reference to the command buffer interface</param>
        /// <param name="options">Reference to the telemetry parsing buffer</param>
        public SpeedValueWatcher(IMachineState machine, IPrintSettings link, IMachineSettings options) : base(machine, link, options) { }
    }

    public sealed partial class TorqueValueWatcher : ObservedValue<float>
    {
        /// <summary>
        /// Constructs a setting bound to it's control device
        /// </summary>
        /// <param name="machine">Reference to the device session</param>
        /// <param name="link">Reference to the command buffer interface</param>
        /// <param name="options">Reference to the telemetry parsing buffer</param>
        public TorqueValueWatcher(IMachineState machine, IPrintSettings link, IMachineSettings options) : base(machine, link, options) { }
    }

    public sealed partial class TimedFloatWatcher : ObservedValue<float>
    {
        /// <summary>
        /// The query timer fires once, 200 ms after it is started, and does not repeat until it is
        /// started again.
        /// </summary>
        private System.Timers.Timer queryTimer;

        /// <summary>
        /// Holds a flag indicating that a query for the setting is unsent
        /// </summary>
        private bool queryPending;

        /// <summary>
        /// Constructs a setting bound to it's control device
        /// </summary>
        /// <param name="machine">Reference to the device session</param>
        /// <param name="link">Reference to the command buffer interface</param>
        /// <param name="options">Reference to the telemetry parsing buffer</param>
        public TimedFloatWatcher(IMachineState machine, IPrintSettings link, IMachineSettings options) : base(machine, link, options)
        {
            queryTimer = new System.Timers.Timer();
            // AutoReset is false, so every query has to restart the timer explicitly.
            queryTimer.AutoReset = false;
            queryTimer.Enabled = false;
            queryTimer.Interval = 200d;
            queryTimer.Elapsed += OnQueryTimerElapsed;
        }
    }

    public sealed partial class TimedSpeedWatcher : ObservedValue<float>
    {
        private System.Timers.Timer queryTimer;

        /// <summary>
        /// Holds a flag indicating that a query for the setting is unsent
        /// </summary>
        private bool queryPending;

        /// <summary>
        /// Constructs a setting bound to it's control device
        /// </summary>
        /// <param name="machine">Reference to the device session</param>
        /// <param name="link">Reference to the command buffer interface</param>
        /// <param name="options">Reference to the telemetry parsing buffer</param>
        public TimedSpeedWatcher(IMachineState machine, IPrintSettings link, IMachineSettings options) : base(machine, link, options)
        {
            // Same one-shot 200 ms query timer as TimedFloatWatcher.
            queryTimer = new System.Timers.Timer();
            queryTimer.AutoReset = false;
            queryTimer.Enabled = false;
            queryTimer.Interval = 200d;
            queryTimer.Elapsed += OnQueryTimerElapsed;
        }
    }

    public sealed partial class BoolValueWatcher : ObservedValue<bool>
    {
        /// <summary>
        /// Constructs a setting bound to it's control device
        /// </summary>
        /// <param name="machine">Reference to the device session</param>
        /// <param name="link">Reference to the command buffer interface</param>
        /// <param name="options">Reference to the telemetry parsing buffer</param>
        public BoolValueWatcher(IMachineState machine, IPrintSettings link, IMachineSettings options) : base(machine, link, options) { }
    }

    public sealed partial class EnableWatcher : ObservedValue<bool>
    {
        /// <summary>
        /// Constructs a setting bound to it's control device
        /// </summary>
        /// <param name="machine">Reference to the device session</param>
        /// <param name="link">Reference to the command buffer interface</param>
        /// <param name="options">Reference to the telemetry parsing buffer</param>
        public EnableWatcher(IMachineState machine, IPrintSettings link, IMachineSettings options) : base(machine, link, options) { }
    }

    public sealed partial class ToggleWatcher : ObservedValue<bool>
    {
        /// <summary>
        /// Holds the cache for command 
        /// </summary>
        private bool isEnabled;

        /// <summary>
        /// Constructs a setting bound to it's control device
        /// </summary>
        /// <param name="machine">Reference to the device session</param>
        /// <param name="link">Reference to the command buffer interface</param>
        /// <param name="options">Reference to the telemetry parsing buffer</param>
        public ToggleWatcher(IMachineState machine, IPrintSettings link, IMachineSettings options) : base(machine, link, options) { }

        /// <summary>
        /// Gets or sets the enabled state
        /// </summary>
        public bool IsEnabled
        { get { return isEnabled; } set { isEnabled = value; } }
    }
}
