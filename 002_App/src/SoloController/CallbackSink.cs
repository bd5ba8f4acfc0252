using App;
using SoloCommon;

namespace SoloController
{
    /// <summary>
    /// The printer's identity and reserved toolpath windows as the controller knows them. No
    /// reserved toolpath table is known: every toolpath the printer runs counts as a job toolpath
    /// (below ValidArchiveLimit) and no window names a toolpath, so no window test matches.
    /// </summary>
    public sealed class CallbackSink : IChannelSettings
    {
        // the id of no toolpath
        private const uint NoToolpath = uint.MaxValue;

        /// <summary>
        /// The printer's one channel (-1 would turn the window tests off).
        /// </summary>
        public uint ChannelId
        {
            get { return 0; }
        }

        public uint FirstBandArchiveId { get { return NoToolpath; } }

        public uint FirstBandCycleEnd { get; }

        public uint FirstBandCycleStart { get; }

        public uint LowerCycleStart { get; }

        public uint MidCycleStart { get; }

        public uint OperatingArchiveId { get { return NoToolpath; } }

        public uint OperatingCycleEnd { get; }

        public uint OperatingCycleStart { get; }

        public uint PrimaryArchiveId { get { return NoToolpath; } }

        public uint PrimaryCycleEnd { get; }

        public uint PrimaryCycleStart { get; }

        public uint RangeArchiveId { get { return NoToolpath; } }

        public uint RangeCycleEnd { get; }

        public uint RangeCycleStart { get; }

        public uint SecondArchiveId { get { return NoToolpath; } }

        public uint SecondBandArchiveId { get { return NoToolpath; } }

        public uint SecondBandCycleEnd { get; }

        public uint SecondBandCycleStart { get; }

        public uint SecondCycleEnd { get; }

        public uint SecondCycleStart { get; }

        public uint SecondaryArchiveId { get { return NoToolpath; } }

        public uint SecondaryCycleEnd { get; }

        public uint SecondaryCycleLimit { get; }

        public uint SecondaryCycleStart { get; }

        public uint TertiaryCycleEnd { get; }

        public uint TertiaryCycleStart { get; }

        public uint ThirdBandArchiveId { get { return NoToolpath; } }

        public uint ThirdBandCycleEnd { get; }

        public uint ThirdBandCycleStart { get; }

        public uint UpperCycleEnd { get; }

        public uint ValidArchiveLimit { get { return NoToolpath; } }

        /// <summary>
        /// The reserved toolpath file that LoadReservedVLIWs loads.
        /// </summary>
        public string ToolpathFilename
        {
            get { return ResourceStrings.Get(21844); }
        }

        /// <summary>
        /// The printer's gender, set when the session learns it from the printer.
        /// </summary>
        public MachineGender Gender { get; set; } = MachineGender.UnknownGender;
    }
}
