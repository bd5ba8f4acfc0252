namespace App
{
    /// <summary>
    /// The reserved toolpath windows the telemetry tests against (archive id plus cycle bounds),
    /// the reserved toolpath file and the printer's gender. A ChannelId of -1 (uint.MaxValue)
    /// turns every window test off.
    /// </summary>
    public interface IChannelSettings
    {
        uint ChannelId { get; }

        uint FirstBandArchiveId { get; }

        uint FirstBandCycleEnd { get; }

        uint FirstBandCycleStart { get; }

        uint LowerCycleStart { get; }

        uint MidCycleStart { get; }

        uint OperatingArchiveId { get; }

        uint OperatingCycleEnd { get; }

        uint OperatingCycleStart { get; }

        uint PrimaryArchiveId { get; }

        uint PrimaryCycleEnd { get; }

        uint PrimaryCycleStart { get; }

        uint RangeArchiveId { get; }

        uint RangeCycleEnd { get; }

        uint RangeCycleStart { get; }

        uint SecondArchiveId { get; }

        uint SecondBandArchiveId { get; }

        uint SecondBandCycleEnd { get; }

        uint SecondBandCycleStart { get; }

        uint SecondCycleEnd { get; }

        uint SecondCycleStart { get; }

        uint SecondaryArchiveId { get; }

        uint SecondaryCycleEnd { get; }

        uint SecondaryCycleLimit { get; }

        uint SecondaryCycleStart { get; }

        uint TertiaryCycleEnd { get; }

        uint TertiaryCycleStart { get; }

        uint ThirdBandArchiveId { get; }

        uint ThirdBandCycleEnd { get; }

        uint ThirdBandCycleStart { get; }

        uint UpperCycleEnd { get; }

        uint ValidArchiveLimit { get; }

        string ToolpathFilename { get; }

        SoloCommon.MachineGender Gender { get; set; }
    }
}
