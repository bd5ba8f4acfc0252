/*
 * Keeps the printer server's shared state in one lazily created coordinator, with each piece of
 * state (status, cassette pair, material odometer, part and support material choices, message
 * queue) given its own reader-writer lock. A file store base class is also defined here; its
 * constructor takes the client session and calls Installer.CreatePath for the comm and comm-log
 * paths. A WCF client endpoint behavior attaches an inspector that adds a SessionToken header to
 * each outgoing request. PrinterStatus holds the controller's last readings (layer, temperatures,
 * tips, timing) and computes elapsed time and timeout from them. Callers reach the coordinator
 * only through Instance.
 */
namespace App.Shared {
    using System;
    using System.IO;
    using System.Text;
    using System.Threading;
    using System.Diagnostics;
    using System.ServiceModel;
    using System.ServiceModel.Channels;
    using System.ServiceModel.Description;
    using System.ServiceModel.Dispatcher;


    public sealed partial class StateCoordinator {

        /// <summary>
        /// Each state field is paired with its own ReaderWriterLockSlim, so a writer updating one
        /// piece does not block readers of another.
        /// </summary>
        private PrinterStatus status;
        private ReaderWriterLockSlim statusLock;

        private CassettePair cassettes;
        private ReaderWriterLockSlim cassettesLock;

        private MaterialOdometer odometer;
        private ReaderWriterLockSlim odometerLock;
    
        private MaterialChoice partchoice;
        private ReaderWriterLockSlim partchoicelock;
    
        private MaterialChoice supportchoice;
        private ReaderWriterLockSlim supportchoicelock;
    
        private MessageQueueItem messages;
        private ReaderWriterLockSlim messageslock;

        /// <summary>
        /// Private so that Instance is the only way to build the coordinator; every lock is created
        /// alongside the object it guards.
        /// </summary>
        private StateCoordinator(){
            this.statusLock = new ReaderWriterLockSlim();
            this.status = new PrinterStatus();

            this.cassettesLock = new ReaderWriterLockSlim();
            this.cassettes = new CassettePair();

            this.odometerLock = new ReaderWriterLockSlim();
            this.odometer = new MaterialOdometer();
            
            this.partchoicelock = new ReaderWriterLockSlim();
            // Part and support choices share one type and differ only by the ChoiceKind given
            // here.
            this.partchoice = new MaterialChoice(ChoiceKind.Part);
            
            this.supportchoicelock = new ReaderWriterLockSlim();
            this.supportchoice = new MaterialChoice(ChoiceKind.Support);
            
            this.messageslock = new ReaderWriterLockSlim();
            this.messages = new MessageQueueItem();
        }
        private static StateCoordinator instance = null;
        private static object lockobject = new Object ();
        /// <summary>
        /// Created on first access; the lock around the null check means threads racing on first
        /// access all get the same object. Every later read still takes the lock.
        /// </summary>
        public static StateCoordinator Instance{
            get{
                lock (lockobject) {
                    if (instance == null)
                        instance = new StateCoordinator();
                    return instance;
                }
            }
        }

    }
    /// <summary>
    /// Same locked lazy-creation pattern as StateCoordinator.Instance, with no state of its own.
    /// </summary>
    public sealed class LockedSingleton {
        private LockedSingleton() {
        }
        private static LockedSingleton instance = null;
        private static object lockobject = new Object ();
        public static LockedSingleton Instance {
            get {
                lock (lockobject) {
                    if (instance == null)
                        instance = new LockedSingleton ();
                    return instance;
                }
            }
        }
    }
    public abstract class FileStoreBase {
        /// <summary>
        /// Shared by every store; with SourceLevels.Error, only Error and Critical events pass the
        /// source's switch.
        /// </summary>
        public static TraceSource traceSource = new TraceSource ("CommServer", SourceLevels.Error);

        private System.Text.Encoding _encoding;
        private ClientSession _session;
        public abstract bool IsEnabled();

        public FileStoreBase(ClientSession session) {
            this._session = session;
            // Each store starts with Setup.defaultencoding.
            this._encoding = Setup.defaultencoding;

            // The comm path is passed to CreatePath before the comm log path.
            DirectoryInfo AllPath = Installer.CreatePath (Installer.commpath);
            DirectoryInfo MyPath = Installer.CreatePath (Installer.commlogpath);
        }

    }
    public sealed partial class LocalFileStore : FileStoreBase {
        public LocalFileStore(ClientSession session) :base(session) {
        }
    }
    public sealed partial class BackupFileStore : FileStoreBase {
        public BackupFileStore(ClientSession session) :base(session) {
        }
    }
    /// <summary>
    /// Client-side inspector; each instance owns one SeededBufferPool that supplies header text.
    /// </summary>
    internal sealed class MessageHeaderInspector : IClientMessageInspector {
        private ITextSource tokensource;
        internal MessageHeaderInspector() {
            this.tokensource = new SeededBufferPool ();
        }
        public void AfterReceiveReply(ref Message reply, object correlationState) {
        }
        /// <summary>
        /// Calls GetText once per request and wraps the result in a header named SessionToken in
        /// the urn:CommServer namespace. Returning null means AfterReceiveReply receives null as
        /// correlationState.
        /// </summary>
        public object BeforeSendRequest(ref Message request, IClientChannel channel) {
            MessageHeader<String> msgheader = new MessageHeader<String>(this.tokensource.GetText());
            MessageHeader clientheader = msgheader.GetUntypedHeader("SessionToken", "urn:CommServer");
            request.Headers.Add(clientheader);
            return (null);
        }
    }
    internal sealed class HeaderInjectionBehavior : IEndpointBehavior {
        public HeaderInjectionBehavior() {
        }
        public void AddBindingParameters(ServiceEndpoint endpoint, System.ServiceModel.Channels.BindingParameterCollection bindingParameters) {
        }
        /// <summary>
        /// Only the client runtime gets an inspector, so the header is added to outgoing requests;
        /// ApplyDispatchBehavior leaves the service side unchanged. Each client runtime gets its
        /// own inspector and therefore its own token source.
        /// </summary>
        public void ApplyClientBehavior(ServiceEndpoint endpoint, System.ServiceModel.Dispatcher.ClientRuntime clientRuntime) {
            MessageHeaderInspector headerinspector = new MessageHeaderInspector();
            clientRuntime.MessageInspectors.Add(headerinspector);
        }
        public void ApplyDispatchBehavior(ServiceEndpoint endpoint, System.ServiceModel.Dispatcher.EndpointDispatcher endpointDispatcher) {
        }
        public void Validate(ServiceEndpoint endpoint) {
        }
    }
    public sealed partial class PrinterStatus : IWritable {
        /// <summary>
        /// Defaults to 1970-01-01 with Kind Unspecified, so until it changes, CurrentTime reports
        /// that date and Elapsed spans decades.
        /// </summary>
        private DateTime modelupdatetime = new DateTime (1970, 1, 1, 0, 0, 0);
        private string controllerversion;
        private string modelerstatus;
        private string modelerexplanation;
        private int currentlayer;
        private int currentparttemp;
        private int currentsupporttemp;
        private int currentenvelopetemp;
        private int setparttemp;
        private int setsupporttemp;
        private int setenvelopetemp;
        private string parttip;
        private string supporttip;
        private DateTime starttime;
        private TimeSpan elapsedbuildtime;
        /// <summary>
        /// ControllerId and ControllerLicense both receive the same Setup.ctrlmagic value.
        /// </summary>
        public PrinterStatus() {
            this.ControllerId = Setup.ctrlmagic;
            this.ControllerLicense = Setup.ctrlmagic;
            this.HashAlgorithm = Setup.CurrentHashAlgorithm;
        }
        public string Firmware {
            get {
                return "Controller";
            }
        }
        public string ControllerVersion {
            get {
                return this.controllerversion;
            }
            set {
                this.controllerversion = value;
            }
        }
        /// <summary>
        /// Read from Setup on every get, whereas HashAlgorithm is assigned once in the constructor,
        /// so the two differ if Setup.CurrentHashAlgorithm changes later.
        /// </summary>
        public string DeviceId {
            get {
                return Setup.CurrentHashAlgorithm;
            }
        }
        public string ModelerStatus {
            get {
                return this.modelerstatus;
            }
            set {
                this.modelerstatus = value;
            }
        }
        public string ModelerExplanation {
            get {
                return this.modelerexplanation;
            }
            set {
                this.modelerexplanation = value;
            }
        }
        public int CurrentLayer {
            get {
                return this.currentlayer;
            }
            set {
                this.currentlayer = value;
            }
        }
        public int PartCurrentTemp {
            get {
                return this.currentparttemp;
            }
            set {
                this.currentparttemp = value;
            }
        }
        public int SupportCurrentTemp {
            get {
                return this.currentsupporttemp;
            }
            set {
                this.currentsupporttemp = value;
            }
        }
        public int EnvelopeCurrentTemp {
            get {
                return this.currentenvelopetemp;
            }
            set {
                this.currentenvelopetemp = value;
            }
        }
        public int PartSetTemp {
            get {
                return this.setparttemp;
            }
            set {
                this.setparttemp = value;
            }
        }
        public int SupportSetTemp {
            get {
                return this.setsupporttemp;
            }
            set {
                this.setsupporttemp = value;
            }
        }
        public int EnvelopeSetTemp {
            get {
                return this.setenvelopetemp;
            }
            set {
                this.setenvelopetemp = value;
            }
        }
        public string PartTip {
            get {
                return this.parttip;
            }
            set {
                this.parttip = value;
            }
        }
        public string SupportTip {
            get {
                return this.supporttip;
            }
            set {
                this.supporttip = value;
            }
        }
        public DateTime CurrentTime {
            get {
                return this.modelupdatetime;
            }
        }
        /// <summary>
        /// Computed at each read as local now minus CurrentTime; for example, CurrentTime 10:00:00
        /// read at 10:00:30 gives 30 seconds. DateTime subtraction ignores Kind, so no time-zone
        /// conversion happens.
        /// </summary>
        public TimeSpan Elapsed {
            get {
                return DateTime.Now.Subtract (this.CurrentTime);
            }
        }
        /// <summary>
        /// The timeout decision belongs to Setup.IsModelExpired, which receives this whole status
        /// object.
        /// </summary>
        public Boolean HasTimedOut {
            get {
                return Setup.IsModelExpired(this);
            }
        }
        public DateTime StartTime {
            get {
                return this.starttime;
            }
            set {
                this.starttime = value;
            }
        }
        /// <summary>
        /// A stored value set by callers, unlike Elapsed, which is recomputed from the clock at
        /// each read.
        /// </summary>
        public TimeSpan ElapsedBuildTime {
            get {
                return this.elapsedbuildtime;
            }
            set {
                this.elapsedbuildtime = value;
            }
        }
    }
}
