/*
 * Models device-side state: a firmware version split into numeric parts, a configuration bound to
 * firmware commands, a scheduler that pairs two polling channels with status and config queries,
 * event args stamped with UTC time, and a task that tracks one program file with its own one-shot
 * timer. The scheduler and the task keep their mutable flags behind a private lock object, and
 * counters that other threads read go through Interlocked. In the scheduler, the Running flag and
 * the timer are linked: while Running is true the timer is held off.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using System.Security.Cryptography;
using System.Security.Principal;
using System.ServiceProcess;
using System.Threading;
using System.Timers;
using System.Windows;
using System.Xml.Linq;
using System.Xml.Serialization;
using Microsoft.Win32;
using Microsoft.Win32.SafeHandles;
using ReservedVLIWExports;
using VLCW;
using VLIW;

namespace App
{
	public sealed class FirmwareInfo
	{
		private float firmwareVersion = 0f;

		private uint firmwareVersionMajor = 0u;

		private uint firmwareVersionMinor = 0u;

		private uint firmwareVersionBuild = 0u;

		/// <summary>
		/// Splits the float into parts: major comes from the whole version, minor from the
		/// fractional part times 100, and build from what is left after removing major and minor
		/// hundredths, times 10000. For 2.0513, minor's input is about 5.13 and build's input is
		/// about 13.
		/// </summary>
		public FirmwareInfo(float version)
		{
			FirmwareVersion = version;
			// The 5E-05 offset is added before converting major and minor but not build, and the
			// float is widened to double for the sum.
			FirmwareVersionMajor = (uint)SingletonHolder184.dtl(version + 5E-05);
			FirmwareVersionMinor = (uint)SingletonHolder184.dtl(((double)version - (double)FirmwareVersionMajor + 5E-05) * 100.0);
			// Build is computed with the already converted major and minor, so it depends on the
			// results of the two lines above.
			FirmwareVersionBuild = (uint)SingletonHolder182.dth((version - ((double)FirmwareVersionMajor + (double)FirmwareVersionMinor * 0.01)) * 10000.0);
		}

		public float FirmwareVersion
		{
			get
			{
				return firmwareVersion;
			}
			private set
			{
				firmwareVersion = value;
			}
		}

		public uint FirmwareVersionMajor
		{
			get
			{
				return firmwareVersionMajor;
			}
			private set
			{
				firmwareVersionMajor = value;
			}
		}

		public uint FirmwareVersionMinor
		{
			get
			{
				return firmwareVersionMinor;
			}
			private set
			{
				firmwareVersionMinor = value;
			}
		}

		public uint FirmwareVersionBuild
		{
			get
			{
				return firmwareVersionBuild;
			}
			private set
			{
				firmwareVersionBuild = value;
			}
		}
	}
	public sealed partial class DeviceConfig : IFileTransfer, IQueryCallbacks, IUploadCommands
	{
		private const int DefaultLimit = 100;

		private readonly IFirmwareCommands firmware = null;

		/// <summary>
		/// Static, so every DeviceConfig shares one value, which starts equal to DefaultLimit.
		/// </summary>
		private static int limit = 100;

		private static object syncRoot = ValueHolder085.cgh();

		public DeviceConfig(IFirmwareCommands commands)
		{
			firmware = commands;
			// A null command set is accepted; it only logs a warning, so later uses of firmware
			// must cope with null.
			if (firmware == null)
			{
				Log.Write(Log.Category.eWarning, ResourceStrings.afm(19592));
			}
		}
	}
	public sealed partial class PollingChannel
	{
		private readonly ResultCallback callback;

		private readonly System.Action<MessageBuffer> handler;

		/// <summary>
		/// Nonzero means active; it is a long so it can be read atomically through Interlocked.
		/// </summary>
		private long activeCount = 0L;

		public PollingChannel(ResultCallback resultCallback, System.Action<MessageBuffer> messageHandler)
		{
			callback = resultCallback;
			handler = messageHandler;
		}

		/// <summary>
		/// Leaves callback and handler null.
		/// </summary>
		private PollingChannel()
		{
		}

		public bool IsActive
		{
			get
			{
				// Interlocked.Read keeps the 64-bit read whole, even on 32-bit processes.
				return !(System.Threading.Interlocked.Read(ref activeCount) == 0L);
			}
		}
	}
	public sealed partial class PollingScheduler : System.IDisposable
	{
		private const double bcr = 10000.0;

		private readonly IStatusNotifier2 bcs;

		private readonly IQueryCallbacks bct;

		private readonly IVersioned bcu;

		private readonly PollingChannel[] bcv = null;

		private System.Timers.Timer bcw = null;

		private bool bcx = false;

		private bool bcy = false;

		private long bcz = 0L;

		private long bda = 0L;

		private object bdb = new object();

		public PollingScheduler(IStatusNotifier2 notifier, IQueryCallbacks queries, IVersioned versioned)
		{
			bcs = notifier;
			bct = queries;
			bcu = versioned;
			// Slot 0 polls QueryStatus and hands results to bdf, and slot 1 polls QueryConfig and
			// hands results to bdh; the order of the array fixes which slot is which.
			PollingChannel[] channels = new PollingChannel[2];
			channels[0] = new PollingChannel(new ResultCallback(bct.QueryStatus), new System.Action<MessageBuffer>(bdf));
			channels[1] = new PollingChannel(new ResultCallback(bct.QueryConfig), new System.Action<MessageBuffer>(bdh));
			bcv = channels;
			// The notifier may be null and is only subscribed when present, but queries is
			// dereferenced above without a check, so it must not be null. bdf serves both as the
			// status channel's handler and as the StatusChanged handler.
			if (bcs != null)
			{
				bcs.StatusChanged += new System.EventHandler(bdf);
			}
		}

		private PollingScheduler()
		{
		}

		public void Dispose()
		{
			Dispose(true);
			System.GC.SuppressFinalize(this);
		}

		public long ElapsedTicks
		{
			get
			{
				return System.Threading.Interlocked.Read(ref bcz);
			}
		}

		public bool Running
		{
			get
			{
				lock (bdb)
				{
					return bcx;
				}
			}
			// Setting true disables the timer. Setting false re-enables it only when bcy is set,
			// so clearing Running does not by itself start polling.
			set
			{
				lock (bdb)
				{
					bcx = value;
					if (bcw != null)
					{
						if (bcx)
						{
							bcw.Enabled = false;
						}
						else if (bcy)
						{
							bcw.Enabled = true;
						}
					}
				}
			}
		}

		public bool IsTimerActive
		{
			get
			{
				// Reports false, not an error, when no timer has been created.
				lock (bdb)
				{
					if (bcw != null)
					{
						return bcw.Enabled;
					}
					return false;
				}
			}
		}
	}
	public sealed class TimestampEventArgs : System.EventArgs
	{
		private readonly System.DateTime timestamp;

		public TimestampEventArgs()
		{
			// Captured once in UTC when the args are built, so every handler sees the same
			// instant.
			timestamp = System.DateTime.UtcNow;
		}

		public System.DateTime Timestamp
		{
			get
			{
				return timestamp;
			}
		}

		public System.DateTime LocalTimestamp
		{
			get
			{
				System.DateTime value = timestamp;
				// Converted on each read using the current local time zone, while Timestamp stays
				// in UTC.
				return value.ToLocalTime();
			}
		}
	}
	public sealed partial class TrajectoryTask : System.IDisposable
	{
		private const uint bdn = 16u;

		private const uint bdo = 32u;

		private const uint bdp = 2u;

		private readonly string bdq;

		private readonly string bdr;

		private readonly string bds;

		private readonly int bdt;

		private DeviceConfig bdu;

		private int bdv = 0;

		private bool bdw = false;

		private SoloController.TPState bdx;

		private bool bdy = false;

		private bool bdz = false;

		private SoloController.ErrorCode bea = SoloController.ErrorCode.eUnknown;

		private SoloController.SoloErrorCode beb;

		private bool bec = false;

		private int bed;

		private byte[] bee;

		private uint bef = 0u;

		private uint beg = 0u;

		private uint beh = 0u;

		private bool bei = false;

		private uint bej = 0u;

		private int bek = 0;

		private int bel = 0;

		private uint bem = 0u;

		private object ben = new object();

		private System.Timers.Timer beo = null;

		private ReadMode bep = ReadMode.Buffered;

		private bool beq = false;

		private bool ber = false;

		private bool bes = true;

		private uint bet = 0u;

		private uint beu = 0u;

		private PreHeatManager bev = null;

		private int bew;

		private int bex;

		private System.EventHandler<TimestampEventArgs> bey;

		public TrajectoryTask(string path, DeviceConfig config, int id, ReadMode mode, bool primaryOption, bool secondaryOption)
		{
			// The path is made absolute first, so the derived values below do not depend on the
			// working directory.
			bdq = System.IO.Path.GetFullPath(path);
			bdr = SingletonHolder192.dub(bdq);
			bds = ValueHolder220.cqr(bdr, ResourceStrings.afm(20594));
			bdu = config;
			bdt = id;
			bep = mode;
			beq = primaryOption;
			ber = secondaryOption;
			// One-shot 5000 ms timer that runs bfb on a pool thread when it fires; it starts
			// disabled and must be enabled elsewhere.
			beo = new System.Timers.Timer();
			beo.AutoReset = false;
			beo.Interval = 5000.0;
			beo.Elapsed += new System.Timers.ElapsedEventHandler(this.bfb);
			beo.Enabled = false;
			ChannelTable<VLIW.VLIWstruct> structTable = new ChannelTable<VLIW.VLIWstruct>();
			ChannelTable<VLIW.VLIWshort> shortTable = new ChannelTable<VLIW.VLIWshort>();
			// Both sizes are four times the count that each ChannelTable reports.
			bew = structTable.__n01ba4719c80b6fe911b091a7 * 4;
			bex = shortTable.__n01ba4719c80b6fe911b091a7 * 4;
		}

		private TrajectoryTask()
		{
		}

		public void Dispose()
		{
			Dispose(true);
			System.GC.SuppressFinalize(this);
		}

		public event System.EventHandler<TimestampEventArgs> StateChanged
		{
			add
			{
				// Lock-free add: if another thread changes bey between the read and the exchange,
				// CompareExchange returns the newer list and the loop retries, so a concurrent
				// subscriber is not lost.
				System.EventHandler<TimestampEventArgs> current = bey;
				System.EventHandler<TimestampEventArgs> previous;
				do
				{
					previous = current;
					System.EventHandler<TimestampEventArgs> combined = (System.EventHandler<TimestampEventArgs>)System.Delegate.Combine(previous, value);
					current = System.Threading.Interlocked.CompareExchange(ref bey, combined, previous);
				}
				while (current != previous);
			}
			remove
			{
				// Same retry loop for remove; removing a handler that was never added leaves the
				// list unchanged.
				System.EventHandler<TimestampEventArgs> current = bey;
				System.EventHandler<TimestampEventArgs> previous;
				do
				{
					previous = current;
					System.EventHandler<TimestampEventArgs> remaining = (System.EventHandler<TimestampEventArgs>)System.Delegate.Remove(previous, value);
					current = System.Threading.Interlocked.CompareExchange(ref bey, remaining, previous);
				}
				while (current != previous);
			}
		}

		public int RetryCount
		{
			get
			{
				lock (ben)
				{
					// When bdv is zero or less, the getter runs bfb while holding ben; Monitor
					// locks are reentrant, so bfb may take ben again on this thread.
					if (bdv <= 0)
					{
						this.bfb();
					}
					return bdv;
				}
			}
		}

		public string ProgramName
		{
			get
			{
				string name = null;
				lock (ben)
				{
					// Returns null rather than the path whenever cpr accepts bdq.
					if (!ValueHolder207.cpr(bdq))
					{
						name = bdq;
					}
				}
				return name;
			}
		}

		public bool IsFinished
		{
			get
			{
				// These getters read under ben so that they see values consistent with writers
				// that hold the same lock.
				lock (ben)
				{
					return bec;
				}
			}
		}

		public bool IsAborted
		{
			get
			{
				lock (ben)
				{
					return bdx == SoloController.TPState.Aborted;
				}
			}
		}

		public bool IsFailed
		{
			get
			{
				lock (ben)
				{
					return bdx == SoloController.TPState.Failed;
				}
			}
		}

		public SoloController.SoloErrorCode LastError
		{
			get
			{
				lock (ben)
				{
					return beb;
				}
			}
		}

		public uint PacketCount
		{
			get
			{
				lock (ben)
				{
					return bet;
				}
			}
		}

		public uint ErrorCount
		{
			get
			{
				lock (ben)
				{
					return beu;
				}
			}
		}
	}
}
