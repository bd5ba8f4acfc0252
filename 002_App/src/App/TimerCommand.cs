namespace App
{
    /// <summary>
    /// Provides a queue packet driven by a timer
    /// </summary>
    public sealed partial class TimerCommand : CommandBase, System.IDisposable
    {
        /// <summary>
        /// Holds the timer of the packet
        /// </summary>
        private System.Timers.Timer timer;

        /// <summary>
        /// Constructs this packet by chaining up
        /// </summary>
        /// <param name="intervalMs">Timer interval in milliseconds; the packet timeout adds 20ms to it</param>
        public TimerCommand(double intervalMs) : base(intervalMs + 20d)
        {
            // With intervalMs of 100, the packet timeout is 120, which leaves a 20 ms margin past
            // one timer tick.
            timer = new System.Timers.Timer();
            timer.Elapsed += OnTimerElapsed;
            timer.Interval = intervalMs;
            // AutoReset makes the timer fire repeatedly at this interval instead of once.
            timer.AutoReset = true;
        }

        /// <summary>
        /// Used to construct this packet while extension class fills in requirements
        /// </summary>
        private TimerCommand() { }

        public void Dispose()
        { DisposeCore(true); System.GC.SuppressFinalize(this); }
    }
}
