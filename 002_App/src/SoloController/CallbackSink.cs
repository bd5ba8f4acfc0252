using App;
using SoloCommon;

namespace SoloController
{
    /// <summary>
    /// The printer's identity and reserved toolpath windows as the controller knows them. No
    /// reserved toolpath table is loaded, so ChannelId is -1 and every window test is off.
    /// </summary>
    public sealed class CallbackSink : IChannelSettings
    {
        private readonly object m_lock = new object();

        private MachineGender m_gender = MachineGender.UnknownGender;

        public CallbackSink()
        {
        }

        public uint ChannelId
        {
            get { return uint.MaxValue; }
        }

        public uint FirstBandArchiveId { get; }

        public uint FirstBandCycleEnd { get; }

        public uint FirstBandCycleStart { get; }

        public uint LowerCycleStart { get; }

        public uint MidCycleStart { get; }

        public uint OperatingArchiveId { get; }

        public uint OperatingCycleEnd { get; }

        public uint OperatingCycleStart { get; }

        public uint PrimaryArchiveId { get; }

        public uint PrimaryCycleEnd { get; }

        public uint PrimaryCycleStart { get; }

        public uint RangeArchiveId { get; }

        public uint RangeCycleEnd { get; }

        public uint RangeCycleStart { get; }

        public uint SecondArchiveId { get; }

        public uint SecondBandArchiveId { get; }

        public uint SecondBandCycleEnd { get; }

        public uint SecondBandCycleStart { get; }

        public uint SecondCycleEnd { get; }

        public uint SecondCycleStart { get; }

        public uint SecondaryArchiveId { get; }

        public uint SecondaryCycleEnd { get; }

        public uint SecondaryCycleLimit { get; }

        public uint SecondaryCycleStart { get; }

        public uint TertiaryCycleEnd { get; }

        public uint TertiaryCycleStart { get; }

        public uint ThirdBandArchiveId { get; }

        public uint ThirdBandCycleEnd { get; }

        public uint ThirdBandCycleStart { get; }

        public uint UpperCycleEnd { get; }

        public uint ValidArchiveLimit { get; }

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
        public MachineGender Gender
        {
            get { lock (m_lock) { return m_gender; } }
            set { lock (m_lock) { m_gender = value; } }
        }
    }
}
