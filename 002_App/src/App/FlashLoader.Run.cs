/*
 * Runs a flash load on a background thread: Start checks the file and launches LoadAll, which
 * reads the whole file and walks the regions, handing each slice to LoadRegion. LoadRegion erases
 * the region, writes it block by block and asks the printer to load it, each step through Send,
 * which blocks until the reply callback fires or the time-out passes. State, error and the
 * prepared flag are shared with callers under LockObj, while Cancel only raises a flag that
 * LoadRegion checks before each block.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using SoloController;

namespace App
{
    /// <summary>
    /// The loading half of the flash loader. Start loads CurrentRegion from the file at
    /// DirectoryPath; for eAll the file holds the regions back to back in load order, each with
    /// its region length (a region the file does not reach is left as it is). Each region is
    /// erased, written in 2048-byte blocks and then loaded by the printer.
    /// </summary>
    public sealed partial class FlashLoader
    {
        private const int BlockSize = 2048;
        /// <summary>
        /// Applies to each command on its own, so an erase, each block write and the final load
        /// each get up to ten seconds.
        /// </summary>
        private const int ReplyTimeoutMs = 10000;
        private Thread m_LoadThread;

        /// <summary>
        /// Returns false without touching any state when a load is already running. A missing or
        /// empty file path fails at once with FlashFileNotFound and state Failed, and no thread is
        /// started.
        /// </summary>
        public bool Start()
        {
            lock( LockObj )
            {
                if( IsLoading )
                {
                    return false;
                }

                m_bAbortRequested = false;
                m_LoadError = SoloErrorCode.Success;
                m_nLoadProgress = 0;
                if( String.IsNullOrEmpty( m_LoadFile ) || !File.Exists( m_LoadFile ) )
                {
                    m_LoadError = SoloErrorCode.FlashFileNotFound;
                    m_FlashLoadState = FlashLoadState.Failed;
                    return false;
                }

                m_bLoadPrepared = true;
                m_FlashLoadState = FlashLoadState.Setup;
                m_LoadThread = new Thread( LoadAll ) { IsBackground = true, Name = "FlashLoader" };
                m_LoadThread.Start();
                return true;
            }
        }

        /// <summary>
        /// Only requests the stop: the running region returns AbortRequested before its next block,
        /// so an erase or block write already sent still waits for its reply. Returns whether a
        /// load was running.
        /// </summary>
        public bool Cancel()
        {
            lock( LockObj )
            {
                m_bAbortRequested = true;
                return IsLoading;
            }
        }

        /// <summary>
        /// True when the last load ended complete.
        /// </summary>
        public bool Verify()
        {
            lock( LockObj )
            {
                return m_FlashLoadState == FlashLoadState.Complete;
            }
        }

        private void LoadAll()
        {
            SoloErrorCode eResult = SoloErrorCode.Success;
            m_LoadTimer.Restart();
            try
            {
                byte[] image = File.ReadAllBytes( m_LoadFile );
                FlashRegion[] regions = m_LoadRegion == FlashRegion.eAll ? m_FlashLoadOrder : new FlashRegion[] { m_LoadRegion };
                int offset = 0;
                foreach( FlashRegion eRegion in regions )
                {
                    // Stops at the eFlashRegionCount entry in the load order or once the file is
                    // used up, so an empty file loads nothing and still ends Complete.
                    if( eRegion == FlashRegion.eFlashRegionCount || offset >= image.Length )
                    {
                        break;
                    }

                    // In eAll each region takes at most its region length from what is left of the
                    // file. For example, region lengths 4096 and 8192 with a 6000-byte file give
                    // 4096 bytes at offset 0, then 1904 at offset 4096, and then offset reaches
                    // 6000 and the loop ends. A single region takes the whole file.
                    int length = m_LoadRegion == FlashRegion.eAll ? Math.Min( m_Region2FileLen[eRegion], image.Length - offset ) : image.Length;
                    // This can only trip for a single region, where the whole file is used, so a
                    // file longer than that region fails with FlashFileReadErr.
                    if( length > m_Region2FileLen[eRegion] )
                    {
                        eResult = SoloErrorCode.FlashFileReadErr;
                        break;
                    }

                    eResult = LoadRegion( eRegion, image, offset, length );
                    if( eResult != SoloErrorCode.Success )
                    {
                        break;
                    }

                    offset += length;
                }
            }
            catch( IOException )
            {
                eResult = SoloErrorCode.FlashFileReadErr;
            }

            m_LoadTimer.Stop();
            lock( LockObj )
            {
                m_LoadError = eResult;
                m_FlashLoadState = eResult == SoloErrorCode.Success ? FlashLoadState.Complete : FlashLoadState.Failed;
                m_bLoadPrepared = false;
            }
        }

        private SoloErrorCode LoadRegion( FlashRegion eRegion, byte[] image, int offset, int length )
        {
            lock( LockObj )
            {
                m_FlashLoadState = FlashLoadState.LoadNext;
                m_bRegionDone = false;
            }

            Log.Write( Log.Category.eInfo, m_LoadRegion2Msg[eRegion] );
            SoloErrorCode eResult = Send( callback => m_DeviceConfig.EraseFlash( eRegion, (uint)length, callback ) );
            lock( LockObj )
            {
                m_FlashLoadState = FlashLoadState.Loading;
            }

            for( int position = 0; eResult == SoloErrorCode.Success && position < length; position += BlockSize )
            {
                if( m_bAbortRequested )
                {
                    return SoloErrorCode.AbortRequested;
                }

                int count = Math.Min( BlockSize, length - position );
                // A per-block copy, so the lambda captures this block's address rather than the
                // shared loop variable position.
                int address = position;
                // The flash address is relative to the region, while the bytes come from offset +
                // address in the file image.
                eResult = Send( callback => m_DeviceConfig.WriteFlash( eRegion, (uint)address, image, offset + address, count, callback ) );
                // 100L keeps the product in long so large regions do not overflow. For example, a
                // 5000-byte region reports 40, 81 and then 100 after blocks of 2048, 2048 and 904
                // bytes.
                m_nLoadProgress = (int)( 100L * ( position + count ) / length );
            }

            if( eResult == SoloErrorCode.Success )
            {
                lock( LockObj )
                {
                    m_FlashLoadState = FlashLoadState.Restore;
                }
                eResult = Send( callback => m_DeviceConfig.LoadFlashRegion( eRegion, callback ) );
            }

            m_bRegionDone = eResult == SoloErrorCode.Success;
            return eResult;
        }

        /// <summary>
        /// Sends one command and waits for its reply; no reply in time is a flash time-out, an
        /// error reply a failed command.
        /// </summary>
        private static SoloErrorCode Send( Action<Action<MessageBuffer>> command )
        {
            MessageBuffer reply = null;
            using( ManualResetEvent replied = new ManualResetEvent( false ) )
            {
                // The callback may arrive on another thread; reply is read only after the event
                // has been signaled.
                command( buffer => { reply = buffer; replied.Set(); } );
                if( !replied.WaitOne( ReplyTimeoutMs ) )
                {
                    return SoloErrorCode.FlashTimeout;
                }
            }

            return reply.ErrorCode == ErrorCode.eSuccess ? SoloErrorCode.Success : SoloErrorCode.PrinterCmdFail;
        }
    }
}
