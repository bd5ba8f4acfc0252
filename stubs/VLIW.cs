// Stand-in for the printer firmware's setpoint block layouts (the VLIW and its short toolpath
// record), which the firmware exports. The controller finds its output channels by the names its
// hidden string table returns (ResourceStrings.afm(n) -> "RS" + n), so those fields carry these
// names. The motion channels are the targets a toolpath record moves to.
using System.Runtime.InteropServices;

namespace VLIW
{
    [StructLayout(LayoutKind.Sequential)]
    public struct VLIWstruct
    {
        public uint RS20736;    // latch
        public uint RS20803;    // part fan
        public uint RS20836;    // support fan
        public uint RS20869;    // oven blower
        public uint RS20902;    // vacuum pump
        public float RS20929;   // part heater
        public float RS20978;   // part temperature
        public float RS21035;   // support heater
        public float RS21084;   // support temperature
        public float RS21141;   // oven heater
        public float RS21190;   // oven temperature
        public float RS21247;   // part toggle motor
        public float RS21290;   // part toggle position
        public float RS21355;   // support toggle motor
        public float RS21398;   // support toggle position
        public float XPOS;
        public float YPOS;
        public float ZPOS;
        public float PARTPUMP;
        public float SUPPPUMP;
        public uint LAYER;
    }

    /// <summary>
    /// One toolpath record: the motion channels of the VLIW.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct VLIWshort
    {
        public float XPOS;
        public float YPOS;
        public float ZPOS;
        public float RS21290;   // part toggle position
        public float RS21398;   // support toggle position
        public float PARTPUMP;
        public float SUPPPUMP;
        public uint LAYER;
    }
}
