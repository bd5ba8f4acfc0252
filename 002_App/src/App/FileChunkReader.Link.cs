using System;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using SoloController;

namespace App
{
    /// <summary>
    /// The USB link to the printer: commands go out as 64-byte packets of big-endian words, replies
    /// and events come back the same way and are raised as ParamsReceived.
    /// </summary>
    public sealed partial class FileChunkReader
    {
        private DeviceEndpoint readDevice;
        private DeviceNotifier notifyDevice;
        private DeviceNotifier deviceEvents;
        private bool connected;

        #region IControlChannel

        /// <summary>
        /// True while the link cannot take a command: no printer is connected.
        /// </summary>
        public bool IsBusy
        {
            get
            {
                lock ( stateLock )
                {
                    return !connected || finished;
                }
            }
        }

        /// <summary>
        /// Opens the link when a printer is attached and starts reading from it. Returns false
        /// when no printer answers; the poll timer keeps trying.
        /// </summary>
        public bool TryConnect()
        {
            lock ( stateLock )
            {
                if ( finished )
                {
                    return false;
                }
                if ( !connected )
                {
                    pollTimer.Enabled = true;
                    if ( !readDevice.Open() )
                    {
                        return false;
                    }
                    connected = true;
                    currentPath = readInterfaceGuid.ToString( "B" );
                }
                else
                {
                    return true;
                }
            }
            BeginRead();
            RaiseStatusChanged();
            return true;
        }

        public void SendControlParams( ControlParam[] parameters )
        {
            lock ( ioLock )
            {
                readDevice.WritePacket( ToPacket( parameters ) );
            }
        }

        public int ReadControlParams( ControlParam[] parameters, byte[] buffer, int offset, int count )
        {
            lock ( ioLock )
            {
                readDevice.WritePacket( ToPacket( parameters ) );
                return readDevice.ReadBulk( buffer, offset, count );
            }
        }

        public int WriteControlParams( ControlParam[] parameters, byte[] buffer, int offset, int count )
        {
            lock ( ioLock )
            {
                readDevice.WriteBulk( buffer, offset, count );
                readDevice.WritePacket( ToPacket( parameters ) );
                return count;
            }
        }

        #endregion IControlChannel

        /// <summary>
        /// Lays the 16 parameters out as the device reads them: 16 words, most significant byte
        /// first.
        /// </summary>
        private static byte[] ToPacket( ControlParam[] parameters )
        {
            ParameterBlock block = new ParameterBlock( parameters );
            byte[] packet = new byte[ PacketSize ];
            IntPtr memory = Marshal.AllocHGlobal( PacketSize );
            try
            {
                Marshal.StructureToPtr( block, memory, false );
                Marshal.Copy( memory, packet, 0, PacketSize );
            }
            finally
            {
                Marshal.FreeHGlobal( memory );
            }
            for ( int word = 0; word < PacketSize; word += 4 )
            {
                Array.Reverse( packet, word, 4 );
            }
            return packet;
        }

        /// <summary>
        /// Starts the reader thread: it waits for each packet from the device and hands it to the
        /// read callback until the link closes.
        /// </summary>
        private void BeginRead()
        {
            if ( IsStopSignaled )
            {
                return;
            }
            Thread reader = new Thread( () =>
            {
                while ( !IsStopSignaled && IsConnected )
                {
                    int count = readDevice.ReadPacket( buffer, 0, 500 );
                    readCallback( Task.FromResult( count ) );
                }
            } );
            reader.IsBackground = true;
            reader.Name = "FileChunkReader";
            reader.Start();
        }

        private bool IsConnected
        {
            get
            {
                lock ( stateLock )
                {
                    return connected && !finished;
                }
            }
        }

        private void OnReadCompleted( IAsyncResult result )
        {
            Task<int> read = (Task<int>)result;
            if ( read.Status == TaskStatus.RanToCompletion && read.Result == PacketSize )
            {
                byte[] packet = new byte[ PacketSize ];
                Buffer.BlockCopy( buffer, 0, packet, 0, PacketSize );
                Interlocked.Add( ref position, PacketSize );
                EventHandler<DataReceivedEventArgs> handler = Received;
                if ( handler != null )
                {
                    handler( this, new DataReceivedEventArgs( packet ) );
                }
            }
        }

        /// <summary>
        /// The device changed its state: its status block has new data.
        /// </summary>
        private void OnDeviceStateChanged( object sender, EventArgs e )
        {
            lock ( stateLock )
            {
                if ( !connected )
                {
                    return;
                }
            }
            EventHandler handler = Changed;
            if ( handler != null )
            {
                handler( this, EventArgs.Empty );
            }
        }

        /// <summary>
        /// Once a second: connects when no printer is connected yet, else asks the listeners to
        /// poll.
        /// </summary>
        private void OnTimerElapsed( object sender, ElapsedEventArgs e )
        {
            bool isConnected;
            lock ( stateLock )
            {
                isConnected = connected;
            }
            if ( !isConnected )
            {
                TryConnect();
                return;
            }
            EventHandler handler = Changed;
            if ( handler != null )
            {
                handler( this, EventArgs.Empty );
            }
        }

        private void RaiseStatusChanged()
        {
            EventHandler handler = Finished;
            if ( handler != null )
            {
                handler( this, EventArgs.Empty );
            }
        }

        private void Dispose( bool disposing )
        {
            bool wasConnected;
            lock ( stateLock )
            {
                wasConnected = connected;
                connected = false;
                finished = true;
            }
            stopEvent.Set();
            if ( disposing )
            {
                pollTimer.Enabled = false;
                pollTimer.Dispose();
                deviceEvents.StateChanged -= OnDeviceStateChanged;
                notifyDevice.Dispose();
                readDevice.Dispose();
            }
            if ( wasConnected )
            {
                RaiseStatusChanged();
            }
        }
    }
}
