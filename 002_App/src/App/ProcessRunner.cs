using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Runtime;

using SoloController;

using ShdMem;
using MojoCommon;

namespace App
{
    /// <summary>
    /// Holds the settings of an external process that is run in the background.
    /// </summary>
    public sealed partial class ProcessRunner
        : IDisposable
    {
        /// <summary>
        /// The state of the background work.
        /// </summary>
        protected enum WorkerState
        {
            /// <summary>
            /// Nothing is running
            /// </summary>
            Idle = 0x00,

            /// <summary>
            /// The work is running
            /// </summary>
            Busy = 0x01,

            /// <summary>
            /// The work is done
            /// </summary>
            Done = 0x02
        }

        #region Constants
        // the path of the executable
        private readonly String m_executablePath;

        // the arguments of the executable
        private readonly String m_arguments;
        #endregion Constants

        #region Member variables
        // the settings used when no override is set
        private IPrintSettings m_settings;

        // the state of the background work
        private WorkerState m_state;

        // the external process
        private Process m_process;

        // sync
        private object m_lock;

        // parameter asyncronously set
        private BackgroundWorker m_thd;

        // the status of the process
        private uint m_status;
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="ProcessRunner"/> class.
        /// </summary>
        /// <param name="settings">the print settings</param>
        /// <param name="channel">the channel settings</param>
        public ProcessRunner(IPrintSettings settings, IChannelSettings channel)
        {
            // executable and its arguments
            m_executablePath = Path.Combine(InstallPaths.BaseDirectory, ResourceStrings.Get(2499));
            // The arguments are a file path under the executable path, built from the same base
            // directory and name.
            m_arguments = Path.Combine(InstallPaths.BaseDirectory, ResourceStrings.Get(2499), ResourceStrings.Get(2518));

            // initialize lock
            m_lock = new object();

            // cache
            m_settings = settings;
            // The channel settings are kept in a field declared outside these lines.
            progress = channel;

            m_thd = new BackgroundWorker();

            // Progress and cancellation are off, so the work runs to completion once started.
            m_thd.WorkerReportsProgress = false;
            m_thd.WorkerSupportsCancellation = false;

            m_thd.DoWork += new DoWorkEventHandler(this.OnDoWork);
        }

        #region Settings - overrides
        /// <summary>
        /// Zero means no override. Because zero is the marker, an override of exactly 0.0 cannot be
        /// set; the getter then falls back to the settings value.
        /// </summary>
        static private double m_defUnset = 0.0;
        /// <summary>
        /// The override fields are static and shared by every instance, while m_lock belongs to
        /// each instance, so two instances do not exclude each other.
        /// </summary>
        static private double m_defBedTemperature = m_defUnset;     // set 0 to use the settings
        static private double m_defNozzleTemperature = m_defUnset;     // set 0 to use the settings
        static private double m_defFanSpeed = m_defUnset;     // set 0 to use the settings
        static private double m_defMotionSpeed = m_defUnset;     // set 0 to use the settings
        static private double m_defExposureTime = m_defUnset;     // set 0 to use the settings
        static private double m_defLiftDistance = m_defUnset;     // set 0 to use the settings
        static private double m_defLiftSpeed = m_defUnset;     // set 0 to use the settings
        static private double m_defRetractSpeed = m_defUnset;     // set 0 to use the settings
        static private double m_defRetractDistance = m_defUnset;     // set 0 to use the settings
        static private double m_defDwellTime = m_defUnset;     // set 0 to use the settings
        static private double m_defLayerOffset = m_defUnset;     // set 0 to use the settings
        static private double m_defSettleTime = m_defUnset;     // set 0 to use the settings

        /// <summary>
        /// Gets or sets the bed temperature override.
        /// </summary>
        public double BedTemperatureOverride
        {
            get
            {
                lock (m_lock)
                {
                    // Example: with no override set, this returns the settings value; after
                    // setting 50.0 it returns 50.0 until it is set back to 0.
                    return (m_defBedTemperature != m_defUnset) ? m_defBedTemperature : m_settings.SupportDiameter;
                }
            }

            set
            {
                lock (m_lock)
                {
                    // Setting 0 clears the override.
                    m_defBedTemperature = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the nozzle temperature override.
        /// </summary>
        public double NozzleTemperatureOverride
        {
            get
            {
                lock (m_lock)
                {
                    // Falls back to the settings value when no override has been set.
                    return (m_defNozzleTemperature != m_defUnset) ? m_defNozzleTemperature : m_settings.SupportDensity;
                }
            }

            set
            {
                lock (m_lock)
                {
                    m_defNozzleTemperature = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the fan speed override.
        /// </summary>
        public double FanSpeedOverride
        {
            get
            {
                lock (m_lock)
                {
                    // Falls back to the settings value when no override has been set.
                    return (m_defFanSpeed != m_defUnset) ? m_defFanSpeed : m_settings.SupportHeight;
                }
            }

            set
            {
                lock (m_lock)
                {
                    m_defFanSpeed = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the motion speed override.
        /// </summary>
        public double MotionSpeedOverride
        {
            get
            {
                lock (m_lock)
                {
                    // Falls back to the settings value when no override has been set.
                    return (m_defMotionSpeed != m_defUnset) ? m_defMotionSpeed : m_settings.SupportMarginX;
                }
            }

            set
            {
                lock (m_lock)
                {
                    m_defMotionSpeed = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the exposure time override.
        /// </summary>
        public double ExposureTimeOverride
        {
            get
            {
                lock (m_lock)
                {
                    // Falls back to the settings value when no override has been set.
                    return (m_defExposureTime != m_defUnset) ? m_defExposureTime : m_settings.SupportMarginY;
                }
            }

            set
            {
                lock (m_lock)
                {
                    m_defExposureTime = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the lift distance override.
        /// </summary>
        public double LiftDistanceOverride
        {
            get
            {
                lock (m_lock)
                {
                    // Falls back to the settings value when no override has been set.
                    return (m_defLiftDistance != m_defUnset) ? m_defLiftDistance : m_settings.SupportOffsetX;
                }
            }

            set
            {
                lock (m_lock)
                {
                    m_defLiftDistance = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the lift speed override.
        /// </summary>
        public double LiftSpeedOverride
        {
            get
            {
                lock (m_lock)
                {
                    // Falls back to the settings value when no override has been set.
                    return (m_defLiftSpeed != m_defUnset) ? m_defLiftSpeed : m_settings.SupportOffsetY;
                }
            }

            set
            {
                lock (m_lock)
                {
                    m_defLiftSpeed = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the retract speed override.
        /// </summary>
        public double RetractSpeedOverride
        {
            get
            {
                lock (m_lock)
                {
                    // Falls back to the settings value when no override has been set.
                    return (m_defRetractSpeed != m_defUnset) ? m_defRetractSpeed : m_settings.TipDiameterX;
                }
            }

            set
            {
                lock (m_lock)
                {
                    m_defRetractSpeed = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the retract distance override.
        /// </summary>
        public double RetractDistanceOverride
        {
            get
            {
                lock (m_lock)
                {
                    // Falls back to the settings value when no override has been set.
                    return (m_defRetractDistance != m_defUnset) ? m_defRetractDistance : m_settings.TipDiameterY;
                }
            }

            set
            {
                lock (m_lock)
                {
                    m_defRetractDistance = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the dwell time override.
        /// </summary>
        public double DwellTimeOverride
        {
            get
            {
                lock (m_lock)
                {
                    // Falls back to the settings value when no override has been set.
                    return (m_defDwellTime != m_defUnset) ? m_defDwellTime : m_settings.TipHeight;
                }
            }
            set
            {
                lock (m_lock)
                {
                    m_defDwellTime = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the layer offset override.
        /// </summary>
        public double LayerOffsetOverride
        {
            get
            {
                lock (m_lock)
                {
                    // Falls back to the settings value when no override has been set.
                    return (m_defLayerOffset != m_defUnset) ? m_defLayerOffset : m_settings.TipAngle;
                }
            }
            set
            {
                lock (m_lock)
                {
                    m_defLayerOffset = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the settle time override.
        /// </summary>
        public double SettleTimeOverride
        {
            get
            {
                lock (m_lock)
                {
                    // Falls back to the settings value when no override has been set.
                    return (m_defSettleTime != m_defUnset) ? m_defSettleTime : m_settings.BaseThickness;
                }
            }
            set
            {
                lock (m_lock)
                {
                    m_defSettleTime = value;
                }
            }
        }
        #endregion

        #region De-Constructor
        /// <summary>
        /// De-constructor pattern.
        /// </summary>
        public void Dispose()
        {
            // Standard dispose pattern: cleanup runs once here and finalization is then skipped.
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion

        #region Process
        /// <summary>
        /// Gets the path of the executable.
        /// </summary>
        public String ExecutablePath
        {
            get { return m_executablePath; }
        }

        /// <summary>
        /// Gets the arguments of the executable.
        /// </summary>
        public String Arguments
        {
            get { return m_arguments; }
        }
        #endregion
    }
}
