using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using SoloController;

namespace App
{

    /// <summary>
    /// This class keeps the state of loading image files into the regions
    /// of the controller flash.
    /// </summary>
    public sealed partial class FlashLoader : IHeadState
    {
        /// <summary>
        /// Create a new instance of this class.
        /// </summary>
        /// <param name="config">The device configuration</param>
        /// <param name="rm">The channel settings that provide the toolpath file name</param>
        /// <param name="mc">The machine state</param>
        public FlashLoader( DeviceConfig config, IChannelSettings rm, IMachineState mc )
        {
            // Auto load starts enabled; its setter refuses changes while IsLoading is true, so the
            // flag can only be switched between loads.
            m_bAutoLoad = true;

            // Map each flash region to the message shown while it is loaded.

            m_LoadRegion2Msg = new Dictionary<FlashRegion, string>();
            // Every region that can appear in the load order needs an entry here, because a lookup
            // of a missing key in a Dictionary throws KeyNotFoundException.
            m_LoadRegion2Msg.Add( FlashRegion.eFPGAImage, AP.Properties.Resources.ST_LOADING_FPGA );
            m_LoadRegion2Msg.Add( FlashRegion.eYodaDDRImage, AP.Properties.Resources.ST_LOADING_DDRIMAGE );
            m_LoadRegion2Msg.Add( FlashRegion.eWorkingVectors, AP.Properties.Resources.ST_LOADING_WORKINGVEC );
            // The toolpath file name is read once here, so a later change to the channel settings
            // is not reflected in this message.
            m_LoadRegion2Msg.Add( FlashRegion.eReservedToolpaths,
                                  String.Format( "{0} {1}", AP.Properties.Resources.ST_LOADING_MOTIONPROFILE, rm.ToolpathFilename ) );
            m_LoadRegion2Msg.Add( FlashRegion.eHeadPic, AP.Properties.Resources.ST_LOADING_HEADPIC );
            m_LoadRegion2Msg.Add( FlashRegion.eHanPic, AP.Properties.Resources.ST_LOADING_HANPIC );
            m_LoadRegion2Msg.Add( FlashRegion.eEnigmaWorking, AP.Properties.Resources.ST_LOADING_GRAPHICS );
            m_LoadRegion2Msg.Add( FlashRegion.eEnigmaSafe, AP.Properties.Resources.ST_LOADING_GRAPHICALVEC );
            // The count sentinel maps to an empty message so a lookup past the last real region
            // still finds a key.
            m_LoadRegion2Msg.Add( FlashRegion.eFlashRegionCount, "" );

            // Initialize flash region to flash image file length mapping.

            Dictionary<FlashRegion, int> region2FlashLen = new Dictionary<FlashRegion, int>();
            // Lengths are in bytes; for example 1507328 is 1.4375 MiB (23 blocks of 64 KiB) and
            // 3145728 is exactly 3 MiB.
            region2FlashLen.Add( FlashRegion.eFPGAImage, 1507328 );
            region2FlashLen.Add( FlashRegion.eYodaDDRImage, 3145728 );
            region2FlashLen.Add( FlashRegion.eWorkingVectors, 65536 );
            region2FlashLen.Add( FlashRegion.eReservedToolpaths, 2097152 );
            region2FlashLen.Add( FlashRegion.eHeadPic, 65536 );
            region2FlashLen.Add( FlashRegion.eHanPic, 65536 );
            region2FlashLen.Add( FlashRegion.eEnigmaWorking, 1572864 );
            region2FlashLen.Add( FlashRegion.eEnigmaSafe, 1572864 );
            // The sentinel has length zero, so it never has image data of its own.
            region2FlashLen.Add( FlashRegion.eFlashRegionCount, 0 );
            // The table is filled in a local first and only assigned to the field once complete.
            m_Region2FileLen = region2FlashLen;

            // Initialize the order in which the flash regions are loaded.

            m_FlashLoadOrder = new FlashRegion[] {
                FlashRegion.eFPGAImage,
                FlashRegion.eYodaDDRImage,
                FlashRegion.eWorkingVectors,
                FlashRegion.eReservedToolpaths,
                FlashRegion.eHeadPic,
                FlashRegion.eEnigmaWorking,
                FlashRegion.eHanPic,
                FlashRegion.eFlashRegionCount
           };

            // This list ends with the count sentinel, which marks the end of the sequence;
            // eEnigmaSafe has a length and a message but is not part of this order.
            m_DeviceConfig = config;

            m_MachineCtl = mc;
            m_ResourceMgr = rm;
        }

        /// <summary>
        /// Create a new instance of this class with only the region lengths set.
        /// </summary>
        private FlashLoader()
        {
            // This constructor sets only the defaults and the length table; the message map, load
            // order, configuration and machine state stay null, so members that use them must not
            // be called on such an instance.
            m_bAutoLoad = true;

            // This table must stay identical to the one built in the public constructor, since the
            // two copies are kept separately.
            Dictionary<FlashRegion, int> region2FlashLen = new Dictionary<FlashRegion, int>();
            region2FlashLen.Add( FlashRegion.eFPGAImage, 1507328 );
            region2FlashLen.Add( FlashRegion.eYodaDDRImage, 3145728 );
            region2FlashLen.Add( FlashRegion.eWorkingVectors, 65536 );
            region2FlashLen.Add( FlashRegion.eReservedToolpaths, 2097152 );
            region2FlashLen.Add( FlashRegion.eHeadPic, 65536 );
            region2FlashLen.Add( FlashRegion.eHanPic, 65536 );
            region2FlashLen.Add( FlashRegion.eEnigmaWorking, 1572864 );
            region2FlashLen.Add( FlashRegion.eEnigmaSafe, 1572864 );
            region2FlashLen.Add( FlashRegion.eFlashRegionCount, 0 );
            m_Region2FileLen = region2FlashLen;
        }

        /// <summary>
        /// This property value defines the directory separator character.
        /// </summary>
        private static readonly string DirectorySeparator = Path.DirectorySeparatorChar.ToString();

        /// <summary>
        /// Used to determine if the controller is loading the flash.
        /// </summary>
        /// <returns>
        ///   Returns ``false`` if the state is ``Complete`` or ``Failed``.
        /// </returns>
        public bool IsLoading
        {
            get
            {
                // Any state other than None, Complete or Failed counts as loading.
                bool bInProgress = true;

                lock( LockObj )
                {
                    switch( m_FlashLoadState )
                    {
                    case FlashLoadState.Inactive:
                        // In the Inactive state a load counts as started once it has been prepared, so
                        // the setters below are blocked from that point on.
                        bInProgress = m_bLoadPrepared;
                        break;
                    case FlashLoadState.Complete:
                    case FlashLoadState.Failed:
                        bInProgress = false;
                        break;
                    default:
                        break;
                    }
                }

                return bInProgress;
            }
        }

        /// <summary>
        /// Used to determine if the flash load operation ended with an error.
        /// </summary>
        /// <returns>
        ///   Returns ``true`` if the load state is ``Failed``.
        /// </returns>
        public bool HasFailed
        {
            get
            {
                bool bFailed;

                lock( LockObj )
                {
                    bFailed = ( m_FlashLoadState == FlashLoadState.Failed );
                }

                return bFailed;
            }
        }

        /// <summary>
        /// This property is used to retrieve the error code associated with a
        /// flash load failure.
        /// </summary>
        public SoloErrorCode LastErrorCode
        {
            get
            {
                SoloErrorCode eLoadError;

                lock( LockObj )
                {
                    eLoadError = m_LoadError;
                }

                return eLoadError;
            }
        }

        /// <summary>
        /// This property is used to get and set the region to be loaded.
        /// </summary>
        public FlashRegion CurrentRegion
        {
            get
            {
                FlashRegion eRegion;

                lock( LockObj )
                {
                    eRegion = m_LoadRegion;
                }

                return eRegion;
            }

            set
            {
                lock( LockObj )
                {
                    // IsLoading takes LockObj again; this works because Monitor locks are
                    // reentrant on the same thread.
                    if( IsLoading )
                    {
                        throw new Exception( AP.Properties.Resources.EX_FLASHLOAD_INPROGRES );
                    }

                    m_LoadRegion = value;
                }
            }
        }

        /// <summary>
        /// Retrieve or set the path of the data to be loaded.
        /// </summary>
        public string DirectoryPath
        {
            get
            {
                string szFilename;

                lock( LockObj )
                {
                    // Null is reported as an empty string, so callers never receive null.
                    if( !String.IsNullOrEmpty( m_LoadFile ) )
                    {
                        szFilename = m_LoadFile;
                    }
                    else
                    {
                        szFilename = String.Empty;
                    }
                }

                return szFilename;
            }

            set
            {
                lock( LockObj )
                {
                    if( IsLoading )
                    {
                        throw new Exception( AP.Properties.Resources.EX_FLASHLOAD_INPROGRES );
                    }

                    // Only trailing separators are removed, so "C:\img\" becomes "C:\img" while a
                    // name with no separator is kept unchanged; a null value throws here.
                    if( value.Contains( DirectorySeparator ) )
                    {
                        m_LoadFile = value.TrimEnd( DirectorySeparator.ToCharArray() );
                    }
                    else
                    {
                        m_LoadFile = value;
                    }
                }
            }
        }

        /// <summary>
        /// This property gets or sets the auto load setting.  It cannot be
        /// changed while a load is in progress.
        /// </summary>
        public bool AutoLoad
        {
            get
            {
                bool bAutoLoad;

                lock( LockObj )
                {
                    bAutoLoad = m_bAutoLoad;
                }

                return bAutoLoad;
            }

            set
            {
                lock( LockObj )
                {
                    // A change while loading throws instead of being queued, so callers must wait
                    // for Complete or Failed first.
                    if( IsLoading )
                    {
                        throw new Exception( AP.Properties.Resources.EX_FLASHLOAD_INPROGRES );
                    }

                    m_bAutoLoad = value;
                }
            }
        }

        #region Private Constants

        private const long HEARD_AND_UNCARED = 210000L;

        #endregion Private Constants

        #region Private Fields

        /// <summary>
        /// For each FlashRegion this field provides the length of the
        /// data in the flash image file associated.
        /// </summary>
        private Dictionary<FlashRegion, int> m_Region2FileLen;

        /// <summary>
        /// This field identifies the sequence in which the various
        /// regions of flash are to be loaded.
        /// </summary>
        private static FlashRegion[] m_FlashLoadOrder;

        /// <summary>
        /// This object provides the mapping between the flash region
        /// and the text string that describes its load.
        /// </summary>
        private Dictionary<FlashRegion, String> m_LoadRegion2Msg;

        /// <summary>
        /// This field contains the device configuration.
        /// </summary>
        private DeviceConfig m_DeviceConfig;

        /// <summary>
        /// This field contains the machine state.
        /// </summary>
        private IMachineState m_MachineCtl;

        /// <summary>
        /// Set when a load has been prepared but its state is still None; IsLoading reports true
        /// from then on.
        /// </summary>
        private bool m_bLoadPrepared;

        /// <summary>
        /// This field stores the flash region to have its content loaded.
        /// </summary>
        private FlashRegion m_LoadRegion;

        /// <summary>
        /// This field contains the path of the data to be loaded into the
        /// flash image region.
        /// </summary>
        private string m_LoadFile;

        private bool m_bAutoLoad;

        /// <summary>
        /// This field stores the current overall state of the load.
        /// </summary>
        private FlashLoadState m_FlashLoadState;

        /// <summary>
        /// This field stores an error code representing the most recent load
        /// operation failure.
        /// </summary>
        private SoloErrorCode m_LoadError;

        private int m_nLoadProgress;

        private ProcessStage m_Stage;

        private bool m_bLoadActive;

        private bool m_bAbortRequested;

        private bool m_bRegionDone;

        /// <summary>
        /// Measures the time spent on the current load.
        /// </summary>
        private Stopwatch m_LoadTimer = new Stopwatch();

        /// <summary>
        /// Guards every field above; each public getter and setter takes it so that state, region
        /// and error code are read consistently.
        /// </summary>
        private object LockObj = new object();

        #endregion Private Fields

    }
}
