// Stand-in for the printer firmware's status block layout (the VLCW, "very long control word"),
// which the firmware exports and the controller reads through shared memory. Only the fields the
// controller reads are declared; every field is 32 bits, in the order the stand-in printer fills them.
using System.Runtime.InteropServices;

namespace VLCW
{
    [StructLayout(LayoutKind.Sequential)]
    public struct VLCWstruct
    {
        // state and request words
        public uint UNINITIALISED;
        public uint CONTROLREQ;
        public int EPID;
        public uint SOFTWARE_STATUS_BMP;
        public uint SOFTWARE_STATUS_BMP_L;
        // fans
        public uint TABFL;
        public uint TABCC;
        public uint TABML;
        // temperatures and heater outputs
        public float MEAN_EXT_PRESSURE;
        public float MEAN_EXT_PRESSURE_L;
        public float MEAN_EXT_PRESSURE_ERR;
        public int MEAN_EXT_PRESSURE_ERR_L;
        public int VALVETRANS;
        public float LAST_VISC;
        // vacuum sensor
        public float LASTBURPVOLUME;
        // positions
        public float MEAN_EXT_PRESSURE_REQ_L;
        public float LAST_PROFILE;
        public float SIDE_DELAY;
        public float CBHT;
        public float MAX_PRES;
        public float END_DELAY;
        public float TURRET_PERIOD;
        // toolpath progress
        public uint SOCKETMODE;
        public uint ARCFILEID;
        public uint CYCLEID;
        public uint TARGETTTCS;
        // identity and versions
        public float COOL_DOWN_ANGLE_ERROR;
        public uint LOW_PRESSURE_START;
        public uint MRKR;
        public float ON2;
        public uint BALLID;
        public uint BALLIDSTEP;
        public uint AWCH;
        public uint MOLD_TRANS_ACT_STEP;
        public float ON3;
        public uint FEED_TARGET_POS;
        public uint SGNTR;
        public uint CANDY_POSTURE;
        public uint TWID;
    }
}
