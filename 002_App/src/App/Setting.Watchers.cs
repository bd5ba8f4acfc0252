/*
 * Each watcher drives one printer setting toward its currentValue and reports when the printer has
 * reached it. Start writes the value into Options, in most cases together with the matching enable
 * or allowed flag, and CanAdvance is then polled until the Machine reading agrees. On/off watchers
 * compare a Machine flag with the requested state, heater watchers accept a temperature within 1.0
 * of the target, and the two timed watchers wait for their query timer before comparing within
 * 0.001. BoolValueWatcher and ToggleWatcher advance at once.
 */
namespace App
{
    using System;

    // Start pushes the requested value into the VLIW image (MachineConfig), CanAdvance confirms it
    // from the printer's status block (TelemetryReader).

    public sealed partial class ObjectValueWatcher
    {
        // Cancelled (set with the resume request) leaves the latch as it is.
        public override void Start() { if (currentValue == ToolState.Cancelled) return; Options.LatchState = currentValue == ToolState.Closed; Options.LatchEnabled = true; }
        /// <summary>
        /// A cancelled value advances at once; otherwise IsNearTarget must equal whether Closed was
        /// requested, so Closed needs it true and any other state needs it false.
        /// </summary>
        public override bool CanAdvance() { return currentValue == ToolState.Cancelled || Machine.IsNearTarget == (currentValue == ToolState.Closed); }
    }

    public sealed partial class StatusValueWatcher
    {
        public override void Start() { Options.PartFanState = currentValue == FanState.On; Options.PartFanEnabled = true; }
        /// <summary>
        /// Requesting On needs IsManualOff to be true and Off needs it false; the three watchers
        /// below follow the same equality pattern with IsAutoOff, IsStandby and IsReserved.
        /// </summary>
        public override bool CanAdvance() { return Machine.IsManualOff == (currentValue == FanState.On); }
    }

    public sealed partial class ModeValueWatcher
    {
        public override void Start() { Options.SuppFanState = currentValue == FanState.On; Options.SuppFanEnabled = true; }
        public override bool CanAdvance() { return Machine.IsAutoOff == (currentValue == FanState.On); }
    }

    public sealed partial class PositionValueWatcher
    {
        public override void Start() { Options.OvenFanState = currentValue == FanState.On; Options.OvenFanEnabled = true; }
        public override bool CanAdvance() { return Machine.IsStandby == (currentValue == FanState.On); }
    }

    public sealed partial class CountValueWatcher
    {
        public override void Start() { Options.VacPumpState = currentValue == FanState.On; Options.VacPumpEnabled = true; }
        public override bool CanAdvance() { return Machine.IsReserved == (currentValue == FanState.On); }
    }

    public sealed partial class FloatValueWatcher
    {
        public override void Start() { Options.PartHeatPower = currentValue; Options.PartHeatAllowed = true; }
        /// <summary>
        /// Example: target 200 with PartTemperature 199.3 differs by 0.7, which advances; 198.9
        /// differs by 1.1, which does not.
        /// </summary>
        public override bool CanAdvance() { return Math.Abs(Machine.PartTemperature - currentValue) < 1.0f; }
    }

    public sealed partial class SpeedValueWatcher
    {
        public override void Start() { Options.SuppHeatPower = currentValue; Options.SuppHeatAllowed = true; }
        public override bool CanAdvance() { return Math.Abs(Machine.SupportTemperature - currentValue) < 1.0f; }
    }

    public sealed partial class TorqueValueWatcher
    {
        public override void Start() { Options.OvenHeatPower = currentValue; Options.OvenHeatAllowed = true; }
        public override bool CanAdvance() { return Math.Abs(Machine.OvenTemperature - currentValue) < 1.0f; }
    }

    public sealed partial class TimedFloatWatcher
    {
        public override void Start()
        {
            Options.PartTogMtrSpeed = currentValue;
            Options.PartTogMtrEnabled = true;
            // Until the query timer clears this flag, CanAdvance is false whatever Latitude reads,
            // so confirmation cannot come sooner than the timer's interval.
            queryPending = true;
            queryTimer.Start();
        }

        /// <summary>
        /// Example: target 1.5 with Latitude 1.5004 differs by 0.0004 and advances once the timer
        /// has fired; 1.502 does not.
        /// </summary>
        public override bool CanAdvance() { return !queryPending && Math.Abs(Machine.Latitude - currentValue) < 0.001f; }

        private void OnQueryTimerElapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            lock (SyncLock) { queryPending = false; }
        }

        /// <summary>
        /// The timer is disposed only on the managed path; base.DisposeCore runs in both cases.
        /// </summary>
        protected override void DisposeCore(bool disposing)
        {
            if (disposing) queryTimer.Dispose();
            base.DisposeCore(disposing);
        }
    }

    public sealed partial class TimedSpeedWatcher
    {
        public override void Start()
        {
            Options.SuppTogMtrSpeed = currentValue;
            Options.SuppTogMtrEnabled = true;
            // Same wait as TimedFloatWatcher, confirmed against Longitude instead of Latitude.
            queryPending = true;
            queryTimer.Start();
        }

        public override bool CanAdvance() { return !queryPending && Math.Abs(Machine.Longitude - currentValue) < 0.001f; }

        private void OnQueryTimerElapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            lock (SyncLock) { queryPending = false; }
        }

        protected override void DisposeCore(bool disposing)
        {
            if (disposing) queryTimer.Dispose();
            base.DisposeCore(disposing);
        }
    }

    public sealed partial class BoolValueWatcher
    {
        public override void Start() { Options.Enabled = currentValue; }
        /// <summary>
        /// No Machine reading is checked; the step advances as soon as Start has written
        /// Options.Enabled.
        /// </summary>
        public override bool CanAdvance() { return true; }
    }

    /// <summary>
    /// The resume request (ItemCoordinator.IsCancelled): set, it takes back the build's pause.
    /// </summary>
    public sealed partial class EnableWatcher
    {
        /// <summary>
        /// A false value leaves Options.Paused as it is, so only a set request resumes the build.
        /// </summary>
        public override void Start() { if (currentValue) Options.Paused = false; }
        /// <summary>
        /// Advances when no resume was requested, when the machine is not busy, or once
        /// Options.Paused reads false.
        /// </summary>
        public override bool CanAdvance() { return !currentValue || !Machine.IsBusy || !Options.Paused; }
    }

    public sealed partial class ToggleWatcher
    {
        public override void Start() { Options.Locked = currentValue; }
        public override bool CanAdvance() { return true; }
    }
}
