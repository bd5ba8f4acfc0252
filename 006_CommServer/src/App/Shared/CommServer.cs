/*
 * Shared types for the comm server, centred on a Windows service whose start-up first starts the
 * ConnectionManager singleton and then builds and starts a CommWorker, and whose stop halts both
 * in that same order. ConnectionManager can only be reached through Instance; it owns the
 * listening socket, the list of ClientSession objects and a ten-minute timer. PipeBindingFactory
 * picks a WCF binding from Setup.ControllerBaseAddress each time Binding is read.
 * MaterialCassette, CassettePair and MaterialOdometer are plain property holders whose strings
 * start empty rather than null, and NetworkConstants keeps port, backlog and size limits as
 * mutable static fields.
 */
namespace App.Shared {
    using System;
    using System.Collections.Generic;
    using System.Net.Sockets;
    using System.Timers;
    using System.Diagnostics;
    using System.ServiceModel;
    internal sealed partial class SeededBufferPool : ITextSource
    {
        /// <summary>
        /// Always 0, 1 or 2: Next(99) yields 0 to 98, and the remainder by 3 folds that down, for
        /// example 98 % 3 = 2.
        /// </summary>
        int selector;
        Random random;
        public SeededBufferPool() {
            // syncRoot is usable here because field initializers run before the constructor body,
            // so the lock object already exists when this lock is taken.
            lock(syncRoot) {
                // The seed is only the millisecond part of the clock (0 to 999), so two pools
                // built at the same millisecond value get identical Random sequences and so the
                // same selector.
                random = new Random(DateTime.Now.Millisecond);
                selector = random.Next(99) % 3;
                buffers = new Dictionary<int, System.Text.StringBuilder>();
                initialized = false;
            }
        }
        object syncRoot = new object();
        Dictionary<int, System.Text.StringBuilder> buffers;
        bool initialized;
    } // Class
    internal static class PipeBindingFactory
    {
        /// <summary>
        /// Runs once, before Binding is first read, so every non-TCP caller shares this single
        /// binding instance; MaxValue timeouts mean opens, sends, receives and closes never time
        /// out on their own.
        /// </summary>
        static PipeBindingFactory() {
            binding = new NetNamedPipeBinding(System.ServiceModel.NetNamedPipeSecurityMode.Transport);
            binding.ReceiveTimeout = TimeSpan.MaxValue;
            binding.SendTimeout = TimeSpan.MaxValue;
            binding.CloseTimeout = TimeSpan.MaxValue;
            binding.OpenTimeout = TimeSpan.MaxValue;
        } // Function
        private static NetNamedPipeBinding binding;
        /// <summary>
        /// The binding for the configured controller address: net.tcp gets a TCP binding without
        /// security and the same MaxValue timeouts, net.pipe the named pipe binding above.
        /// </summary>
        internal static System.ServiceModel.Channels.Binding Binding {
            get {
                // Any scheme other than net.tcp, not just net.pipe, falls through to the shared
                // pipe binding; new Uri throws if the configured address is not an absolute URI.
                if (new Uri(Setup.ControllerBaseAddress).Scheme != Uri.UriSchemeNetTcp)
                    return binding;
                // Unlike the pipe binding, a fresh TCP binding is built on every read, so changes
                // a caller makes to it affect only that caller.
                NetTcpBinding tcpBinding = new NetTcpBinding(SecurityMode.None);
                tcpBinding.ReceiveTimeout = TimeSpan.MaxValue;
                tcpBinding.SendTimeout = TimeSpan.MaxValue;
                tcpBinding.CloseTimeout = TimeSpan.MaxValue;
                tcpBinding.OpenTimeout = TimeSpan.MaxValue;
                return tcpBinding;
            }
        }
    } // Class
    public sealed class EmptyMarkerOne
    {
    } // Class
    public sealed class EmptyMarkerTwo
    {
    } // Class
    [System.ComponentModel.RunInstaller(true)]
    public sealed partial class ServiceInstallerHost : System.Configuration.Install.Installer
    {
        public ServiceInstallerHost() {
            InitializeComponent();
        } // Function
        /// <summary>
        /// Releases the designer container only on an explicit Dispose; the finalizer path
        /// (disposing false) goes straight to the base class.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        } // Sub
        private System.ComponentModel.IContainer components;
        private System.ServiceProcess.ServiceProcessInstaller serviceProcessInstaller;
        private System.ServiceProcess.ServiceInstaller serviceInstaller;
    } // Class
    public sealed class MessageQueueItem : MessageBase
    {
        /// <summary>
        /// Every item carries the AsyncConnectionDetected kind, and its queue of further messages
        /// starts empty.
        /// </summary>
        public MessageQueueItem() : base(ChoiceKind.AsyncConnectionDetected) {
            queue = new Queue<MessageBase>();
        } // Function
        private Queue<MessageBase> queue;
    } // Class
    public sealed partial class MaterialCassette : IWritable
    {
        /// <summary>
        /// Strings start empty so a new cassette never reports null; the DateTime fields stay at
        /// DateTime.MinValue and the volumes at 0 until they are set.
        /// </summary>
        public MaterialCassette() {
            materialName = "";
            mfgLot = "";
            serialNumber = "";
            status = "";
        } // Function
        public string MaterialName {
            get {
                return materialName;
            }
            set {
                materialName = value;
            }
        }
        string materialName;
        public DateTime MfgDate {
            get {
                return mfgDate;
            }
            set {
                mfgDate = value;
            }
        }
        DateTime mfgDate;
        public string MfgLot {
            get {
                return mfgLot;
            }
            set {
                mfgLot = value;
            }
        }
        string mfgLot;
        public double InitialVolume {
            get {
                return initialVolume;
            }
            set {
                initialVolume = value;
            }
        }
        double initialVolume;
        public DateTime FirstUseDate {
            get {
                return firstUseDate;
            }
            set {
                firstUseDate = value;
            }
        }
        DateTime firstUseDate;
        public string SerialNumber {
            get {
                return serialNumber;
            }
            set {
                serialNumber = value;
            }
        }
        string serialNumber;
        public double RemainingVolume {
            get {
                return remainingVolume;
            }
            set {
                remainingVolume = value;
            }
        }
        double remainingVolume;
        public string Status {
            get {
                return status;
            }
            set {
                status = value;
            }
        }
        string status;
    } // Class
    public sealed partial class CassettePair : IWritable
    {
        /// <summary>
        /// Each pair gets two separate cassette objects, so editing one never changes the other;
        /// the setters accept any value, null included.
        /// </summary>
        public CassettePair() {
            modelCassette = new MaterialCassette();
            supportCassette = new MaterialCassette();
        } // Function
        public MaterialCassette ModelCassette {
            get {
                return modelCassette;
            }
            set {
                modelCassette = value;
            }
        }
        MaterialCassette modelCassette;
        public MaterialCassette SupportCassette {
            get {
                return supportCassette;
            }
            set {
                supportCassette = value;
            }
        }
        MaterialCassette supportCassette;
    } // Class
    public sealed partial class ConnectionManager : IDisposable
    {
        /// <summary>
        /// Protected on a sealed class, so the only way to get an instance is the Instance
        /// property. The timer is created here but not started.
        /// </summary>
        protected ConnectionManager() {
            // This information message is dropped by a source filtered at Error level unless
            // configuration changes its switch.
            traceSource.TraceInformation(String.Format("ConnectionManager created: {0}", (object)Process.GetCurrentProcess().Id));
            sessions = new System.Collections.Generic.List<ClientSession>();
            timer = new System.Timers.Timer(600000.0); // 10 minutes
        } // Function
        /// <summary>
        /// Lazily creates the single manager on first read; the lock is taken on every read, so two
        /// threads can never each build an instance.
        /// </summary>
        public static ConnectionManager Instance {
            get {
                lock(syncRoot)
                {
                    if (instance == null)
                        instance = new ConnectionManager();
                    return instance;
                }
            }
        }
        private static ConnectionManager instance = null;
        private static object syncRoot = new object();
        private const int DefaultTimeToLive = 600;
        private System.Net.Sockets.Socket listener;
        private System.Collections.Generic.List<ClientSession> sessions;
        private System.Timers.Timer timer;
        private bool disposed;
        private static System.Diagnostics.TraceSource traceSource = new System.Diagnostics.TraceSource("CommServer.LogServer", System.Diagnostics.SourceLevels.Error);
        /// <summary>
        /// Runs the shared Dispose(bool) cleanup, then stops the finalizer from running it again.
        /// </summary>
        public void Dispose() {
            this.Dispose(true);
            System.GC.SuppressFinalize(this);
        } // Sub
    } // Class
    internal sealed class EmptyMarkerThree
    {
    } // Class
    public sealed partial class CommWindowsService : System.ServiceProcess.ServiceBase
    {
        public CommWindowsService() {
            InitializeComponent();
            worker = null;
        } // Function
        /// <summary>
        /// The -debug match is exact and case-sensitive; a null args array simply leaves debug mode
        /// off.
        /// </summary>
        protected override void OnStart(string[] args) {
            bool debugMode = false;
            if (args != null)
            {
                for(int i = 0; i < args.Length; i++)
                {
                    if (args[i].Equals("-debug"))
                    {
                        debugMode = true;
                    }
                }
            }
            // This call sits outside the try, so a failure here propagates out of OnStart, whereas
            // a worker failure below is only logged and the service keeps running.
            ConnectionManager.Instance.Start();
            try
            {
                // If the CommWorker constructor throws, worker keeps its earlier value (null on a
                // first start), which is why OnStop checks it.
                worker = new CommWorker(debugMode);
                worker.Start();
            }
            catch(Exception ex) {
                System.Diagnostics.Trace.WriteLine(String.Format("CommServer index out of range. {0}\n\t{1}", ex.Message, ex.StackTrace));
            }
        } // Sub
        /// <summary>
        /// The manager is stopped even when the worker never started.
        /// </summary>
        protected override void OnStop() {
            ConnectionManager.Instance.Stop();
            if (worker != null)
                worker.Stop();
        } // Sub
        protected override void Dispose(bool disposing) {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        } // Sub
        private CommWorker worker;
        private System.ComponentModel.IContainer components;
    } // Class
    public sealed partial class MaterialOdometer : IWritable
    {
        /// <summary>
        /// Set through the property so the serial number starts empty; both odometers start at
        /// TimeSpan.Zero.
        /// </summary>
        public MaterialOdometer() {
            SerialNumber = "";
        } // Function
        public System.TimeSpan RunTimeOdometer {
            get {
                return runTimeOdometer;
            }
            set {
                runTimeOdometer = value;
            }
        }
        System.TimeSpan runTimeOdometer;
        public System.TimeSpan BuildTimeOdometer {
            get {
                return buildTimeOdometer;
            }
            set {
                buildTimeOdometer = value;
            }
        }
        System.TimeSpan buildTimeOdometer;
        public string SerialNumber {
            get {
                return serialNumber;
            }
            set {
                serialNumber = value;
            }
        }
        string serialNumber;
    } // Class
    public sealed class ClientSession
    {
        public Socket socket;
        /// <summary>
        /// Reads the handle of the current socket, so socket must already be assigned.
        /// </summary>
        public IntPtr SocketHandle {
            get {
                return socket.Handle;
            }
        }
        public byte[] buffer;
        public int received; // The bytes of the unfinished request line held in buffer.
        public DateTime lastused; // The last time the client sent something.
    } // Class
    public sealed class NetworkConstants
    {
        /// <summary>
        /// These are plain static fields rather than constants, so any code can change them at
        /// runtime and later readers will see the new values.
        /// </summary>
        public static int Port = 53742; // The TCP port number.
        public static int BacklogSize = 64; // The maxiumum number of pending TCP requests.
        public static int BufferSize = 8192; // The string buffer length.
        public static int MaxMessageLength = 128;
        public static string configKey1 = "Parent/Child Attributes";
        public static string configKey2 = "vLIW";
        public static string configKey3 = "Value";
        public static string configKey4 = "Value/Name";
        public static string configKey5 = "CassetteID";
        public static string configKey6 = "ProductFlavorID";
        public static string configKey7 = "ProductFlavor";
    } // Class
} // Namespace
