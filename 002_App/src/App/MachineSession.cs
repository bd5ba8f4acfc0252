/*
 * Builds and owns the machine communication stack. The constructor checks its five dependencies
 * and derives version text. It then layers a chunk reader, a command dispatcher and a device
 * config, with each object filling two interface roles, and hands those roles to a memory monitor,
 * a polling scheduler and a flash loader. It subscribes handlers to their status events and calls
 * TryConnect. After that, the public properties report the pending counters, flash loading and the
 * current status notifier, the last read under a lock.
 */
using System;
using System.Threading;

namespace App
{
    public sealed partial class MachineSession : IViewState, IDisposable
    {
        private string statusMessage = "";
        /// <summary>
        /// 0x80000 is 524,288. The same value is given to both the chunk reader and the dispatcher,
        /// so both are created with the same buffer capacity.
        /// </summary>
        private const int BufferSize = 0x80000;

        private const int BlockCount = 8;

        /// <summary>
        /// Gender and both materials start at -1 cast into their enum types, while both tip sizes
        /// start at the named eSmall member.
        /// </summary>
        private SoloCommon.MachineGender machineGender = (SoloCommon.MachineGender)(-1);
        private SoloCommon.PartMaterial partMaterial = (SoloCommon.PartMaterial)(-1);
        private SoloCommon.TipSize partTipSize = SoloCommon.TipSize.eSmall;
        private SoloCommon.SupportMaterial supportMaterial = (SoloCommon.SupportMaterial)(-1);
        private SoloCommon.TipSize supportTipSize = SoloCommon.TipSize.eSmall;

        /// <summary>
        /// versionPrefix and revisionText are readonly and assigned only in the public constructor,
        /// so an instance built with the private constructor leaves them null.
        /// </summary>
        private readonly string versionPrefix;

        private readonly string revisionText;

        private FileChunkReader chunkReader;

        private CommandDispatcher dispatcher;

        private DeviceConfig deviceConfig;

        private SharedMemoryMonitor memoryMonitor;

        private PollingScheduler pollingScheduler;

        private PreHeatManager preHeatManager;

        private TrajectoryTask trajectoryTask;

        private FlashLoader flashLoader;

        private ResultRetriever resultRetriever;

        private IMachineState machineState;

        private IVersioned versionInfo;

        private IMachineSettings machineSettings;

        private IPrintSettings printSettings;

        private IStatusNotifier2 statusSource;

        private IControlChannel controlChannel;

        private IStatusNotifier statusNotifier;

        private IFirmwareCommands firmwareCommands;

        private IFileTransfer fileTransfer;

        private IQueryCallbacks queryCallbacks;

        /// <summary>
        /// workerThread starts null. stopEvent is an AutoResetEvent, so each Set releases one
        /// waiter and then resets itself.
        /// </summary>
        private Thread workerThread;

        private AutoResetEvent stopEvent;

        /// <summary>
        /// syncRoot guards the read in ActiveSession. It is created as the constructor's last step,
        /// after TryConnect.
        /// </summary>
        private object syncRoot;

        private bool isStarted;

        private bool isCompleted;

        private double valueA;

        private double valueB;

        private bool optionA;

        private bool optionB;

        /// <summary>
        /// loadStarted is manual-reset and stays signalled until it is reset, while loadCompleted
        /// resets itself after releasing one waiter.
        /// </summary>
        private ManualResetEvent loadStarted;

        private AutoResetEvent loadCompleted;

        private MessageBuffer lastBuffer;

        private long byteCount;

        private ulong remainingTicks;

        private long pendingA;

        private long pendingB;

        private long pendingC;

        private int rate;

        private bool isLoading;

        public MachineSession(IMachineState materials, IVersioned heads, IMachineSettings extruders, IPrintSettings hardware,
            IChannelSettings services)
        {
            // Arguments are checked in order, so when several are null only the first one is
            // reported.
            if (null == materials)
            {
                throw new ArgumentNullException(MessageKeys.afm(44139));
            }
            else if (null == heads)
            {
                throw new ArgumentNullException(MessageKeys.afm(44254));
            }
            else if (null == extruders)
            {
                throw new ArgumentNullException(MessageKeys.afm(44363));
            }
            else if (null == hardware)
            {
                throw new ArgumentNullException(MessageKeys.afm(44468));
            }
            else if (null == services)
            {
                throw new ArgumentNullException(MessageKeys.afm(44569));
            }

            // Three ints are taken from the version object. The first two are passed by ref to the
            // same helper to get strings, which are combined with a third string into
            // versionPrefix, and the last one becomes revisionText the same way.
            System.Version version = ValueHolder030.ccb(ValueHolder044.cdd(ValueHolder058.cef()));

            int major = ValueHolder016.caz(version);
            string majorVersionString = ValueHolder235.crv(ref major);

            int minor = ValueHolder002.bzx(version);

            versionPrefix = ValueHolder206.cpp(majorVersionString, MessageKeys.afm(1264), ValueHolder235.crv(ref minor));

            int rev = ValueHolder384.ddh(version);
            revisionText = ValueHolder235.crv(ref rev);

            bwp = IBuildCallbackSink.Instance;
            // The chunk reader fills two roles, status source and control channel, so the same
            // object sits under the dispatcher in both positions.
            chunkReader = new FileChunkReader(BufferSize);

            statusSource = chunkReader;
            controlChannel = chunkReader;

            // The dispatcher then serves as statusNotifier and firmwareCommands, and DeviceConfig
            // is built on the firmware role and serves as fileTransfer and queryCallbacks. Each
            // layer needs the previous layer's interfaces to be constructed, so this order is
            // fixed.
            dispatcher = new CommandDispatcher(statusSource, controlChannel, BufferSize);

            statusNotifier = dispatcher;
            firmwareCommands = dispatcher;

            deviceConfig = new DeviceConfig(firmwareCommands);

            fileTransfer = deviceConfig;
            queryCallbacks = deviceConfig;

            // The caller's dependencies are stored before the monitor, scheduler and flash loader
            // are built, since those take both the layers and these dependencies.
            machineState = materials;
            versionInfo = heads;
            machineSettings = extruders;
            printSettings = hardware;
            bxd = services;

            memoryMonitor = new SharedMemoryMonitor(statusSource, fileTransfer);
            pollingScheduler = new PollingScheduler(statusSource, queryCallbacks, versionInfo);

            flashLoader = new FlashLoader(deviceConfig, bxd, machineState);

            workerThread = null;

            stopEvent = new AutoResetEvent(false);

            isCompleted = false;

            loadStarted = new ManualResetEvent(false);
            loadCompleted = new AutoResetEvent(false);

            // byj is attached to two events, the monitor's Updated and the notifier's
            // StatusChanged, while byk handles the status source's StatusChanged.
            memoryMonitor.Updated += byj;
            statusSource.StatusChanged += byk;

            statusNotifier.StatusChanged += byj;

            // TryConnect runs after every layer and subscription is in place but before syncRoot
            // is created.
            controlChannel.TryConnect();

            syncRoot = new object();
        }

        /// <summary>
        /// The private parameterless constructor leaves every field at its initializer or default,
        /// so such an instance has no dispatcher, channels or wait handles.
        /// </summary>
        private MachineSession()
        {
        }

        /// <summary>
        /// Dispose calls byj with true, then passes this object to a helper.
        /// </summary>
        public void Dispose()
        {
            this.byj(true);
            ValueHolder015.cax(this);
        }

        /// <summary>
        /// Each HasPending property reads its counter by reference through the same helper and
        /// reports true for any nonzero value, negative values included.
        /// </summary>
        public bool HasPendingA
        {
            get
            {
                return !(SingletonHolder015.dgd(ref pendingA) == 0L);
            }
        }

        public bool HasPendingB
        {
            get
            {
                return !(SingletonHolder015.dgd(ref pendingB) == 0L);
            }
        }

        public bool HasPendingC
        {
            get
            {
                return !(SingletonHolder015.dgd(ref pendingC) == 0L);
            }
        }

        /// <summary>
        /// Returns the flash loader's IsLoading value directly, without inverting it.
        /// </summary>
        public bool IsCommandQueueEmpty
        {
            get
            {
                return flashLoader.IsLoading;
            }
        }

        /// <summary>
        /// Reads statusNotifier while holding syncRoot. Passing lockTaken to Monitor.Enter(object,
        /// ref bool) means Exit runs only if the lock was actually acquired, even if Enter throws.
        /// </summary>
        public IStatusNotifier ActiveSession
        {
            get
            {
                bool lockTaken = false;
                object lockObject = syncRoot;

                IStatusNotifier result = default(IStatusNotifier);

                try
                {
                    Monitor.Enter(lockObject, ref lockTaken);

                    result = statusNotifier;
                }

                finally
                {
                    if (lockTaken) Monitor.Exit(lockObject);
                }

                return result;
            }
        }
    }
}
