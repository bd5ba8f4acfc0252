/*
 * Creates a DeviceEndpoint and a DeviceNotifier from two interface GUIDs and routes the notifier's
 * StateChanged event, through deviceEvents, to OnDeviceStateChanged. Asynchronous reads report
 * back through readCallback into OnReadCompleted. A one-second timer, created disabled, drives
 * OnTimerElapsed once other code enables it. The three outward interface events are mapped onto
 * private events that the class raises itself. The current path and finished flag are read under
 * stateLock, and stopEvent carries a stop signal that callers can poll without blocking.
 */
using System;
using System.IO;
using System.Threading;
using System.Timers;
using Microsoft.Win32.SafeHandles;
using SoloController;

namespace App
{
    public sealed partial class FileChunkReader : IStatusNotifier2, IControlChannel, IDisposable
    {
        private const int ResponseCode = 32769;
        private const int ChunkSize = 2048;
        private const int PacketSize = 64;

        /// <summary>
        /// Fixed at construction and used to size buffer; a negative value makes the array
        /// allocation throw OverflowException.
        /// </summary>
        private readonly int bufferSize;
        private readonly byte[] buffer;
        private readonly Guid readInterfaceGuid;
        private readonly Guid notifyInterfaceGuid;
        private readonly AsyncCallback readCallback;
        private SafeFileHandle readHandle;
        private SafeFileHandle writeHandle;
        private FileHandleStream readStream;
        private FileHandleStream writeStream;
        private string currentPath;
        private System.Timers.Timer pollTimer;
        private long position;
        /// <summary>
        /// Starts unsignaled, so IsStopSignaled reads false until the event is set.
        /// </summary>
        private ManualResetEvent stopEvent = new ManualResetEvent( false );
        private bool finished;
        /// <summary>
        /// Guards currentPath and finished, which CurrentPath and IsFinished read under this lock.
        /// </summary>
        private object stateLock = new object();
        private object ioLock = new object();

        public FileChunkReader( int bufferSize )
        {
            this.bufferSize = bufferSize;
            buffer = new byte[ this.bufferSize ];
            // Fixed identifiers: the first selects the interface for readDevice, the second the
            // one for notifyDevice.
            readInterfaceGuid = new Guid( "CB5F35A1-5EDD-4EC0-91F8-728BACE95674" );
            notifyInterfaceGuid = new Guid( "262A6CA7-6CD4-49E2-AD56-4ABC527876CC" );
            readDevice = new DeviceEndpoint( readInterfaceGuid );
            notifyDevice = new DeviceNotifier( notifyInterfaceGuid );
            // deviceEvents must be assigned before the subscription below, which goes through it.
            deviceEvents = notifyDevice;
            deviceEvents.StateChanged += OnDeviceStateChanged;

            // Once Enabled is set, Elapsed fires on a thread-pool thread every 1000 ms and repeats
            // because AutoReset is true; because the timer starts disabled, OnTimerElapsed runs
            // only after other code enables it.
            pollTimer = new System.Timers.Timer();
            pollTimer.AutoReset = true;
            pollTimer.Interval = 1000d;
            pollTimer.Elapsed += new ElapsedEventHandler( OnTimerElapsed );
            pollTimer.Enabled = false;

            // Built once and kept in a readonly field, so each asynchronous read can pass the same
            // delegate.
            readCallback = new AsyncCallback( OnReadCompleted );
        }

        /// <summary>
        /// Leaves every field at its default, including a null buffer; code outside the class must
        /// supply a buffer size.
        /// </summary>
        private FileChunkReader()
        {
        }

        public void Dispose()
        {
            // Dispose(bool) does the release work; SuppressFinalize then keeps the runtime from
            // running a finalizer on this object.
            Dispose( true );
            GC.SuppressFinalize( this );
        }

        private event EventHandler Changed;

        /// <summary>
        /// Handlers added through an interface event are stored on a private event: ProgressChanged
        /// feeds Changed, StatusChanged feeds Finished and ParamsReceived feeds Received, so
        /// raising the private event notifies them.
        /// </summary>
        event EventHandler IStatusNotifier2.ProgressChanged
        {
            add { Changed += value; }
            remove { Changed -= value; }
        }

        private event EventHandler Finished;

        event EventHandler IStatusNotifier2.StatusChanged
        {
            add { Finished += value; }
            remove { Finished -= value; }
        }

        private event EventHandler<DataReceivedEventArgs> Received;

        event EventHandler<DataReceivedEventArgs> IControlChannel.ParamsReceived
        {
            add { Received += value; }
            remove { Received -= value; }
        }

        public string CurrentPath
        {
            get
            {
                lock ( stateLock )
                {
                    return currentPath;
                }
            }
        }

        public bool IsStopSignaled
        {
            get
            {
                try
                {
                    // A zero timeout tests the event without blocking; once stopEvent is disposed,
                    // the check reports false instead of throwing.
                    return stopEvent.WaitOne( 0, false );
                }
                catch ( ObjectDisposedException )
                {
                    return false;
                }
            }
        }

        public bool IsFinished
        {
            get
            {
                lock ( stateLock )
                {
                    return finished;
                }
            }
        }

        /// <summary>
        /// Allocates length slots but copies only source[0]; a zero length or an empty source
        /// throws IndexOutOfRangeException.
        /// </summary>
        private struct IndexedArray
        {
            private int[] values;

            public IndexedArray( int length, int[] source )
            {
                values = new int[ length ];
                values[ 0 ] = source[ 0 ];
            }
        }

        private struct ParameterBlock
        {
            private int value0;
            private int value1;
            private int value2;
            private int value3;
            private int value4;
            private int value5;
            private int value6;
            private int value7;
            private int value8;
            private int value9;
            private int value10;
            private int value11;
            private int value12;
            private int value13;
            private int value14;
            private int value15;

            /// <summary>
            /// A struct constructor must assign every field, so value4 to value15, which are not
            /// supplied, are set to zero explicitly.
            /// </summary>
            public ParameterBlock( int value0, int value1, int value2, int value3 )
            {
                this.value0 = value0;
                this.value1 = value1;
                this.value2 = value2;
                this.value3 = value3;
                value4 = 0;
                value5 = 0;
                value6 = 0;
                value7 = 0;
                value8 = 0;
                value9 = 0;
                value10 = 0;
                value11 = 0;
                value12 = 0;
                value13 = 0;
                value14 = 0;
                value15 = 0;
            }

            /// <summary>
            /// Reads exactly the first 16 elements; a shorter array throws
            /// IndexOutOfRangeException, and any further elements are ignored.
            /// </summary>
            public ParameterBlock( int[] values )
            {
                value0 = values[ 0 ];
                value1 = values[ 1 ];
                value2 = values[ 2 ];
                value3 = values[ 3 ];
                value4 = values[ 4 ];
                value5 = values[ 5 ];
                value6 = values[ 6 ];
                value7 = values[ 7 ];
                value8 = values[ 8 ];
                value9 = values[ 9 ];
                value10 = values[ 10 ];
                value11 = values[ 11 ];
                value12 = values[ 12 ];
                value13 = values[ 13 ];
                value14 = values[ 14 ];
                value15 = values[ 15 ];
            }

            /// <summary>
            /// Copies iValue from the first 16 parameters in order, with the same length rule as
            /// the integer-array constructor.
            /// </summary>
            public ParameterBlock( ControlParam[] parameters )
            {
                value0 = parameters[ 0 ].iValue;
                value1 = parameters[ 1 ].iValue;
                value2 = parameters[ 2 ].iValue;
                value3 = parameters[ 3 ].iValue;
                value4 = parameters[ 4 ].iValue;
                value5 = parameters[ 5 ].iValue;
                value6 = parameters[ 6 ].iValue;
                value7 = parameters[ 7 ].iValue;
                value8 = parameters[ 8 ].iValue;
                value9 = parameters[ 9 ].iValue;
                value10 = parameters[ 10 ].iValue;
                value11 = parameters[ 11 ].iValue;
                value12 = parameters[ 12 ].iValue;
                value13 = parameters[ 13 ].iValue;
                value14 = parameters[ 14 ].iValue;
                value15 = parameters[ 15 ].iValue;
            }
        }

        /// <summary>
        /// Exposes a SafeFileHandle as a FileStream with the given access, buffer size and async
        /// mode, and keeps its own reference to the handle.
        /// </summary>
        public sealed class FileHandleStream : FileStream
        {
            private SafeFileHandle handle;

            public FileHandleStream( SafeFileHandle handle, FileAccess access, int bufferSize, bool isAsync )
                : base( handle, access, bufferSize, isAsync )
            {
                this.handle = handle;
            }
        }

        /// <summary>
        /// Values are explicit, so a raw integer casts straight to a state; 2058 to 2061 have no
        /// name and cast to unnamed values, while Aborted is 2062.
        /// </summary>
        public enum ControllerState : int
        {
            Idle = 2049,
            Starting = 2050,
            Running = 2051,
            Pausing = 2052,
            Paused = 2053,
            Resuming = 2054,
            Stopping = 2055,
            Stopped = 2056,
            Faulted = 2057,
            Aborted = 2062,
        }
    }
}
